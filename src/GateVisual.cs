/*
 * Shows the gate sprite for the current hell progress level, switching to a hover variant when the
 * static IsHover flag is set, and plays a particle effect on each level-up. OnEnable subscribes to
 * the level-changed and level-up events and draws the sprite at once, and OnDisable unsubscribes.
 * A level-up runs a coroutine that spawns particles, blocks ordinary redraws for one second and
 * then redraws. Update polls IsHover each frame and redraws only when it changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GateVisual:MonoBehaviour
{   
    public static bool IsHover;
    public static Vector2 Pos;
    
    private bool _Hover;
    private bool _UpgradeCoroutineActive;
    private GameObject _SpawnedParticles;
    
    void OnEnable()
    {
        // Pos is static, so every enabled instance overwrites it; it is the gate position offset
        // by (3, 2).
        Pos = transform.position  + new Vector3(3, 2);
        
        HellProgressController.OnLevelChanged += UpdateLvl;
        HellProgressController.OnLevelUp += UpdateLevelUp;
        UpdateLvl();
    }
    
    void OnDisable()
    {
        HellProgressController.OnLevelChanged -=UpdateLvl;
        HellProgressController.OnLevelUp -=UpdateLevelUp;
    }

    private void UpdateLvl()
    {
        // During a level-up the redraw is deferred; the coroutine redraws itself after its
        // one-second wait.
        if (!_UpgradeCoroutineActive)
        {
            UpdateLvlVisual();   
        }
    }

    private void UpdateLvlVisual()
    {
        var progressController = GlobalDataContainer.It.hellProgressController;
        if (progressController != null && progressController.Config != null)
        {
            var currentLevel = progressController.HellLevel;

            // The level is used directly as an index, so both sprite arrays need an entry for
            // every reachable level.
            transform.Find("ConstructionLayer_Gate_0/BA_Gate2(Clone)/Full").GetComponent<SpriteRenderer>().sprite =
                _Hover? progressController.Config.GateSpritesHover[currentLevel] : progressController.Config.GateSprites[currentLevel]; 
            
        }
    }
    
    private void UpdateLevelUp()
    {
        var progressController = GlobalDataContainer.It.hellProgressController;
        if (progressController != null && progressController.Config != null)
        {
            // Restarting cancels a pending wait, so level-ups in quick succession yield one
            // delayed redraw.
            StopAllCoroutines();
            StartCoroutine(UpdateLvlUpdate());
        }
    }
    
    private IEnumerator UpdateLvlUpdate()
    {
        // Removes particles from an earlier level-up so only one effect exists at a time.
        if (_SpawnedParticles != null)
        {
            Destroy(_SpawnedParticles);
        }
        
        _UpgradeCoroutineActive = true;
        
        var progressController = GlobalDataContainer.It.hellProgressController;

        _SpawnedParticles = Instantiate(progressController.Config.LevelUpGateParticles);

        List<ConstructionObject> Constructio = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.HELLPROGRESS);
        // Uses only the first HELLPROGRESS construction, placing particles at its center x and one
        // unit below its position.
        _SpawnedParticles.transform.position = Constructio[0].pos + new Vector2(Constructio[0].construct.centerPoint.x, -1);
        
        yield return new WaitForSeconds(1);
        UpdateLvlVisual();
        _UpgradeCoroutineActive = false;
    }

    private void Update()
    {
        if (_Hover != IsHover)
        {
            _Hover = IsHover;
            UpdateLvl();
        }
    }
}
