/*
 * Counts ticks of _TimeToUpdate seconds in the character's EwaAppleSpawnTime. After
 * _SecondsToSpawnApple ticks, it spawns an apple construction on a random empty cell, using a
 * coroutine started on the character stored at enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/EwaLegendModifier")]
public class EwaLegendModifier : LegendModifier
{
    [SerializeField]
    private float _TimeToUpdate;

    [SerializeField]
    private int _SecondsToSpawnApple;

    [SerializeField]
    private SpriteConstruction _AppleConstr;

    public GameObject animatedApplePrefab;
    
    public float _Time;

    private Character _Character;

    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);
        // SpawnApple starts its coroutine on this stored character, so onModifierEnable has to run
        // before the first apple spawns.
        _Character = ch.character;
    }

    public override void onUpdate(float deltaTime, Character ch)
    {
        // Uses Time.deltaTime instead of the deltaTime argument, multiplied by 0 while the time
        // controller is paused so the countdown stops.
        _Time -= Time.deltaTime * (GlobalDataContainer.It.timeController.isPaused ? 0 : 1);
        if (_Time <= 0)
        {
            _Time = _TimeToUpdate;
            ch.EwaAppleSpawnTime++;
            if (ch.EwaAppleSpawnTime >= _SecondsToSpawnApple)
            {
                // Subtracting keeps any extra ticks counting toward the next apple.
                ch.EwaAppleSpawnTime -= _SecondsToSpawnApple;
                SpawnApple();
            }
        }

    }

    private void SpawnApple()
    {
        _Character.StartCoroutine(SpawnAppleUpdate());
    }

    private IEnumerator SpawnAppleUpdate()
    {
        var map = GlobalDataContainer.It.mapInfo.map;
        int x = 0;
        int y = 0;
        // Tries one random cell per frame until it finds one that is empty and has no
        // construction. The loop has no other exit, so the search can span many frames.
        while (true)
        {
            x = UnityEngine.Random.Range(0, map.columnsCount);
            y = UnityEngine.Random.Range(0, map.rowsCount);
            var cell = map.GetCellAt(x, y);
            if (cell.isEmpty() && !cell.hasConstruction()) break;
            yield return null;
        }
        var apple = GlobalDataContainer.It.constrMgr.addInstantConstruction(new Vector2(x, y),_AppleConstr, true);

        // The animated prefab is parented under the new apple construction's transform.
        Instantiate(animatedApplePrefab, apple.transform);
    }
}
