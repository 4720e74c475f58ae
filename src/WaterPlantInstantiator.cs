/*
 * Water decoration that places a construction when activated and swaps it for another when
 * deactivated. It works at this object's position plus _constructionSpawnOffset, and its own
 * SpriteRenderer is hidden in Awake.
 */
using UnityEngine;

public class WaterPlantInstantiator : WaterDecoration
{
    [SerializeField] protected SpriteRenderer _renderer;
    [SerializeField] protected BaseConstruction _constructionToSpawn;
    [SerializeField] protected BaseConstruction _constructionToSwap;
    [SerializeField] protected Vector2 _constructionSpawnOffset;

    protected ConstructionObject _construction;

    public override void ActivateDecoration()
    {
        var spawnPos = new Vector2(transform.position.x + _constructionSpawnOffset.x, transform.position.y + _constructionSpawnOffset.y );
        // The build check casts the spawn position to int, which truncates toward zero: x 3.7
        // becomes 3 and -1.5 becomes -1. If the check fails, nothing is placed and _construction
        // keeps its previous value.
        bool canSpawn = GlobalDataContainer.It.mapInfo.map.canBuildAboveGroundAt((int)spawnPos.x, (int)spawnPos.y, _constructionToSpawn, true);
        if (!canSpawn)
            return;
        _construction = GlobalDataContainer.It.constrMgr.addInstantConstruction(spawnPos, _constructionToSpawn, true);
    }

    /// <summary>
    /// The swap happens only if a construction was placed earlier. The replacement takes the same
    /// offset position and becomes the new _construction, without a build check.
    /// </summary>
    public override void DeactivateDecoration()
    {
        gameObject.SetActive(false);

        if(_construction)
        {
            GlobalDataContainer.It.constrMgr.removeConstruction(_construction);
            _construction = GlobalDataContainer.It.constrMgr.addInstantConstruction(new Vector2(transform.position.x + _constructionSpawnOffset.x, transform.position.y + _constructionSpawnOffset.y ), _constructionToSwap, true);

        }
    }

    void Awake()
    {
        _renderer.enabled = false;
    }
}
