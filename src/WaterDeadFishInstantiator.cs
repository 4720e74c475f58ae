/*
 * Decoration that shows nothing itself and, on deactivation, places its construction at an offset
 * from its position if the map allows building there; otherwise it only logs.
 */
using UnityEngine;

public class WaterDeadFishInstantiator : WaterDecoration
{
    [SerializeField] private SpriteRenderer _renderer;
    [SerializeField] private BaseConstruction _constructionToSpawn;
    [SerializeField] private Vector2 _constructionSpawnOffset;
    
    public override void ActivateDecoration()
    {
    }

    public override void DeactivateDecoration()
    {
        var posToSpawn = new Vector2(transform.position.x + _constructionSpawnOffset.x, transform.position.y + _constructionSpawnOffset.y);

        // The check uses coordinates truncated to whole cells, while the construction is added at
        // the unrounded position.
        if (!GlobalDataContainer.It.mapInfo.map.canBuildAboveGroundAt((int)posToSpawn.x, (int)posToSpawn.y, _constructionToSpawn))
        {
            Debug.Log($"Can't spawn dead fish at {posToSpawn} ");
            return;
        }
        
        Debug.Log($"Spawning dead fish at {posToSpawn} ");
        GlobalDataContainer.It.constrMgr.addInstantConstruction(new Vector2(transform.position.x + _constructionSpawnOffset.x, transform.position.y + _constructionSpawnOffset.y), _constructionToSpawn);
    }

    void Start()
    {
        // The renderer is hidden from the start.
        _renderer.enabled = false;
    }
}
