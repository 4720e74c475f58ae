/*
 * Legend modifier part that adds a fixed suffering amount and restarts its asset-level timer each
 * time the timer reaches cycleSeconds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/AddSfferingPerCycle")]
public class LegendAddSuffering : LegendModifierPart
{

    [SerializeField] private float cycleSeconds = 10f;
    [SerializeField] private int suffering;
    private float timer;
    
    public override void EffectOnUpdateLone(float deltaTime, Character ch)
    {
        // Both sides are scaled by 100 before comparing, so a 10 s cycle checks the timer times
        // 100 against 1000.
        var tick100 = cycleSeconds * 100f;
        var time100 = timer * 100f;

        if (time100 >= tick100)
        {
            GlobalDataContainer.It.resourcesControl.addResource(suffering, ResourceType.SUFFERING);
            timer = 0f;
        }

        timer += deltaTime;
    }

}
