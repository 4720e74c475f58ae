/*
 * Ties an artifact object to a 4x4 block of map cells, from Pos - 2 to Pos + 1 on each axis.
 * ApplyMapData turns the block into diggable soil and ApplyAfterLoad tags its cells with the
 * artifact data. Update watches the digging and hands the artifact to the artifacts controller
 * once, and DestroyAfterTake clears the tags, resets dig points to 100 and destroys the object.
 */
using UnityEngine;

public class MapArtifact : MonoBehaviour
{
    public ArtifactData Data;
    [HideInInspector] public Vector2 Pos;
    bool _Taken;

    public void ApplyMapData(GroundType empty, GroundType soil)
    {
        var mapInfo = GlobalDataContainer.It.mapInfo;
        for (int x = -2; x < 2; x++)
            for (int y = -2; y < 2; y++)
            {
                var mapCell = mapInfo.map.grid[mapInfo.map.columnsCount * ((int)Pos.x + x) + (int)Pos.y + y];
                mapCell.groundType = soil;
                mapCell.digPoints = GlobalDataContainer.It.mainSettings.ArtifactGroundDiggingPoints;
            }
    }

    public void ApplyAfterLoad()
    {
        var mapInfo = GlobalDataContainer.It.mapInfo;
        for (int x = -2; x < 2; x++)
            for (int y = -2; y < 2; y++)
            {
                var mapCell = mapInfo.map.grid[mapInfo.map.columnsCount * ((int)Pos.x + x) + (int)Pos.y + y];
                mapCell.artifact = true;
                mapCell.artifactData = Data;
            }
    }

    public void DestroyAfterTake()
    {
        var mapInfo = GlobalDataContainer.It.mapInfo;
        for (int x = -2; x < 2; x++)
            for (int y = -2; y < 2; y++)
            {
                var mapCell = mapInfo.map.grid[mapInfo.map.columnsCount * ((int)Pos.x + x) + (int)Pos.y + y];
                mapCell.artifact = false;
                mapCell.artifactData = null;
                mapCell.digPoints = 100;
            }

        Destroy(gameObject);
    }

    void Update()
    {
        if (!_Taken)
        {
            var mapInfo = GlobalDataContainer.It.mapInfo;
            // Set as soon as any single cell reaches zero dig points. The break leaves only the
            // inner loop, but the flag already decides the result.
            bool allCellsEmpty = false;
            for (int x = -2; x < 2; x++)
            {
                for (int y = -2; y < 2; y++)
                    if (mapInfo.map.grid[mapInfo.map.columnsCount * ((int)Pos.x + x) + (int)Pos.y + y].digPoints == 0)
                    {
                        Debug.Log("Something digged!");
                        allCellsEmpty = true;
                        break;
                    }
            }
            if (allCellsEmpty)
            {
                // Set before the hand-off so that later frames do not report the same artifact
                // again.
                _Taken = true;
                GlobalDataContainer.It.ArtifactsController.TakeMapArtifact(this);
            }
        }
    }
}
