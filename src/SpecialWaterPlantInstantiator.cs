/*
 * Places a special plant construction at an offset from this decoration unless that cell's plant
 * was already collected. Activation digs the spawn cell and the one below it, turns the lower cell
 * into soil, waits for the end of the frame, schedules redraws of two ground layers and replaces
 * any constructions on both cells with the plant.
 */
using System.Collections;
using UnityEngine;

public class SpecialWaterPlantInstantiator : WaterPlantInstantiator
{
    [SerializeField] private GroundType _soil;
    [SerializeField] private WaterCollectiblesManager _collectibleManager;

    public BaseMapLayer _LayerGround1;
    public BaseMapLayer _LayerGround2;

    private MapDigger _digger;
    
    private WaitForEndOfFrame waitForEndFrame = new ();

    public override void ActivateDecoration()
    {
        var posToSpawn = new Vector2Int((int)(transform.position.x + _constructionSpawnOffset.x), (int)(transform.position.y + _constructionSpawnOffset.y));

        // Positions are truncated to whole cells; plants already collected are never respawned.
        if (_collectibleManager.CollectedPlantsPositions.Contains(posToSpawn)) return;
        StartCoroutine(ActivationRoutine());
    }

    private IEnumerator ActivationRoutine()
    {   
        // Takes the layers at indices 1 and 4, so the controller must hold at least five layers.
        _LayerGround1 = GlobalDataContainer.It.MapLayerController.tileLayers[1];
        _LayerGround2 = GlobalDataContainer.It.MapLayerController.tileLayers[4];
        _digger = GlobalDataContainer.It.MapDigger;
        var posToSpawn = new Vector2Int((int)(transform.position.x + _constructionSpawnOffset.x), (int)(transform.position.y + _constructionSpawnOffset.y));

        var posUnder = new Vector2Int(posToSpawn.x, posToSpawn.y - 1);
        _digger.dig(posToSpawn.x, posToSpawn.y);
        _digger.dig(posUnder.x, posUnder.y);

        var mapInfo = GlobalDataContainer.It.mapInfo;
        var cell = mapInfo.map.grid[mapInfo.map.columnsCount * posUnder.x + posUnder.y];
        // After both cells are dug, the cell under the plant becomes soil with 100 dig points.
        cell.groundType = _soil;
        cell.digPoints = 100f;
        
        yield return waitForEndFrame;
        
        // The two layers redraw with different delays, 5 and 7.
        _LayerGround1.UpdateTilemapDelayed(5);
        _LayerGround2.UpdateTilemapDelayed(7);
        
        // Existing constructions on both cells are removed before the plant is added.
        TryRemoveConstructionAt(posUnder);
        TryRemoveConstructionAt(posToSpawn);
        
        GlobalDataContainer.It.constrMgr.addInstantConstruction(posToSpawn, _constructionToSpawn);
        
        yield break;

        void TryRemoveConstructionAt(Vector2Int constructionToRemovePos)
        {
            var constueToRemove = GlobalDataContainer.It.constrMgr.getConstructionByPos(constructionToRemovePos);
            if (constueToRemove)
            {
                GlobalDataContainer.It.constrMgr.removeConstruction(constueToRemove);
            }
        }
    }

    public override void DeactivateDecoration()
    {
    }
}
