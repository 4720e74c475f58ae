/*
 * Turns groups of water decorations on and off as the water level rises and falls. Each unpaused
 * frame it compares the level from the WaterLevelController on the same object with each group's
 * spawning height. Which groups are active is saved and restored by list index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WaterDecorationHandler : MonoBehaviour
{
    [SerializeField] private List<WaterDecorationLevel> _decorationLevels = new List<WaterDecorationLevel>();
    [SerializeField] private Transform _decorationsParent;
    [SerializeField] private float _waterDroppingOffset = 1f;
    private WaterLevelController _waterController;

    private void Awake()
    {
        _waterController = GetComponent<WaterLevelController>();
        // The decorations parent is detached and moved to the world origin, so decorations no
        // longer follow this object's transform.
        _decorationsParent.SetParent(null);
        _decorationsParent.position = new Vector3(0 ,0, 0);
        
        foreach (var decorationLevel in _decorationLevels) //Deactivate all decorations on start
        {
            // Null entries are skipped.
            decorationLevel?.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (GlobalDataContainer.It.timeController.isPaused)
        {
            return;
        }

        HandleDecorationLevels();
    }

    [ContextMenu("Get Levels and Arm them")]
    public void GetLevelsAndArmThem()
    {
        _decorationLevels = GetComponentsInChildren<WaterDecorationLevel>().ToList();
        foreach (var decorationLevel in _decorationLevels)
        {
            decorationLevel.GetChildrenDecorations();
        }
    }
    
    void HandleDecorationLevels()
    {
        float waterLevel = _waterController.GetWaterLevel();

        foreach (var decorationLevel in _decorationLevels)
        {
            // Comparisons are strict, so a level exactly at the spawning height changes nothing; a
            // level of 5 against a height of 4 activates an inactive group once.
            if (waterLevel > decorationLevel.SpawningHeight && !decorationLevel.IsActive)
            {
                decorationLevel.ActivateLevelDecorations();
            }
            else if (waterLevel < decorationLevel.SpawningHeight && decorationLevel.IsActive)
            {
                decorationLevel.DeactivateLevelDecorations();
            }
        }
    }
    

    public List<int> Save()
    {
        List<int> indexes = new List<int>();

        for (var index = 0; index < _decorationLevels.Count; index++)
        {
            var decorationLevel = _decorationLevels[index];
            // A group counts as active when its GameObject is active in the hierarchy.
            if (decorationLevel.gameObject.activeInHierarchy)
            {
                indexes.Add(index);
            }
        }

        return indexes;
    }

    public void Load(List<int> indexes)
    {
        for (var i = 0; i < indexes.Count; i++)
        {
            // Saved indices index the list directly, so they must still fit it.
            _decorationLevels[indexes[i]].ActivateLevelDecorations();
        }
    }
}
