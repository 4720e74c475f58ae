/// <summary>
/// Passes the global map info to each texture layer's data, then initialises that layer.
/// </summary>
public class BaseLayerController : BaseObject {
    public BaseTextureLayer[] baseLayers;

    public override void init() {
        var mapInfo = GlobalDataContainer.It.mapInfo;

        foreach (var baseLayer in baseLayers) {
            baseLayer.layerData.mapInfo = mapInfo;
            baseLayer.initLayer();
        }
    }
}
