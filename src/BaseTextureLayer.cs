/*
 * Sets up the attached SpriteRenderer from layerData when initLayer runs, sizing it to cover the
 * whole map.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class BaseTextureLayer : MonoBehaviour
{
    public BaseLayerData layerData;
    protected SpriteRenderer r;

    public virtual void initLayer()
    {
        r = transform.GetComponent<SpriteRenderer>();
        r.sprite = layerData.sprite;
        r.tileMode = layerData.tileMode;
        r.drawMode = layerData.drawMode;
        // The size is columns times cell size by rows times cell size: 50 by 40 cells of size 0.5
        // give 25 by 20.
        r.size = new Vector2(layerData.mapInfo.map.columnsCount * layerData.mapInfo.map.gridCellSize, layerData.mapInfo.map.rowsCount * layerData.mapInfo.map.gridCellSize);
        r.maskInteraction = layerData.maskInteraction;
    }
}
