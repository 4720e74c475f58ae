/*
 * Places a fuse box preview sprite at a grid cell and checks the map every frame until three
 * neighbouring cells are dug out. Once they are, it swaps the preview for an instantly built fuse
 * box construction and destroys itself. Initialize must run first. Both Initialize and the
 * completion step write flags on the shared params asset, and the saver reads those flags to
 * decide what to persist.
 */
using UnityEngine;

public class DiggableFuseBoxHandler : MonoBehaviour
{
    [SerializeField]
    private FuseBoxChargingParams _paramsSO;

    public Vector2Int _position = Vector2Int.zero;

    [SerializeField]
    private Vector2 _spriteOffset;

    private GameObject _fuseBoxSpriteInstance;

    public void Initialize(Vector2Int pos)
    {
        _position = pos;
        _paramsSO.FuseDiggedOutSO.Value = false;

        var pos3d = new Vector3(
            _position.x + _spriteOffset.x,
            _position.y + _spriteOffset.y,
            0);

        _fuseBoxSpriteInstance =
            Instantiate(_paramsSO.FuseBoxSpritePreviewPrefab, pos3d, Quaternion.identity);

        // Tells DiggableFuseBoxSaver.Save that the handler stage, not the building stage, is
        // current.
        _paramsSO.HasHandlerInstance = true;
    }

    void Update()
    {
        MapGrid map = GlobalDataContainer.It.mapInfo.map;

        var x = _position.x;
        var y = _position.y;

        // The grid is indexed as columnsCount * x + y. For position (2,3) with 10 columns, p1
        // reads index 34, p2 reads 33 and p3 reads 24.
        var p1 = map.grid[map.columnsCount * (x + 1) + y + 1];
        var p2 = map.grid[map.columnsCount * (x + 1) + y];
        var p3 = map.grid[map.columnsCount * x + y + 1];

        if (p1.digged && p2.digged && p3.digged)
        {
            GlobalDataContainer.It.constrMgr.addInstantConstruction(
                new Vector2(_position.x, _position.y),
                _paramsSO.FuseBoxConstructionBuilding,
                true);

            Destroy(_fuseBoxSpriteInstance);
            enabled = false;
            // The handler flag is cleared and the dug-out flag is raised together, so a save taken
            // afterwards no longer records a handler.
            _paramsSO.HasHandlerInstance = false;
            _paramsSO.FuseDiggedOutSO.Value = true;
            Destroy(gameObject);
        }
    }
}
