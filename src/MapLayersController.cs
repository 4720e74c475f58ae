using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registers itself as the global layer controller and passes initialisation, refresh, dig and
/// resource-added events to each layer in list order.
/// </summary>
public class MapLayersController : BaseObject
{
    public List<BaseMapLayer> tileLayers = new List<BaseMapLayer>();

    public override void init()
    {
        GlobalDataContainer.It.MapLayerController =  this;
        foreach (var layer in tileLayers)
        {
            layer.init();
        }
    }

    public void refreshTileMap()
    {
        foreach (var layer in tileLayers)
            layer.refreshTilemap();
    }

    public virtual void onDigEvent(EventParams paramsEvent)
    {
        foreach (var layer in tileLayers)
        {
            // Event coordinates are cast to int, so (3.7, 5.2) becomes cell (3, 5).
            layer.onDig ((int)paramsEvent.vec3Param.x, (int)paramsEvent.vec3Param.y);
        }
    }

    public virtual void onResourceAdded(EventParams eventParams)
    {
        foreach (var layer in tileLayers)
        {
            layer.onResourceAdded(eventParams.vec3Param);
        }
    }
}
