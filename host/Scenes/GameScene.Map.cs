/*
 * Builds the map's object tree under one Grid. The tree holds save/load, the map controller, the
 * soil, coal and metal tile layers, the digger, pathfinding with its debug tilemap and the blocker
 * layer, each registered on gdc where other parts look for it. The digger's dig event is heard by
 * both the tile layers and pathfinding, so a dug cell changes both the drawn map and the walkable
 * paths. Layer builds every tile layer the same way.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using ZalvaTor.HellArchitect.Map;
using static Host.SceneKit;

namespace Host
{
    /// <summary>The map: MapController, the tile layers under a Grid, MapDigger, pathfinding and the dig event's listeners.</summary>
    public static partial class GameScene
    {
        static MapLayersController mapLayers;
        static AStarController aStar;
        static MapController mapController;
        static SaveLoadSystem saveLoad;

        static void BuildMap()
        {
            var map = Go("Map");
            // The tilemaps below need a Grid on an ancestor to place their cells.
            map.AddComponent<Grid>();
            saveLoad = Ctrl<SaveLoadSystem>("SaveLoadSystem", OrderManagers + 5, map.transform);

            mapController = Ctrl<MapController>("MapController", OrderMap, map.transform);
            mapController.slSystem = saveLoad;
            // An empty array rather than null.
            mapController.eventsToReset = new GameEvent[0];
            mapController.spriteGroup = Ctrl<SpriteMapGroupsController>("SpriteGroups", OrderMapParts, map.transform);
            // A single slot, left empty here.
            mapController.spriteGroup.groups = new MapRandomSpriteGroup[1];
            mapController.spriteGroup.parent = mapController.spriteGroup.transform;

            mapLayers = Ctrl<MapLayersController>("MapLayers", OrderMapParts, map.transform);
            // Soil is the base layer; coal and metal are resource layers.
            mapLayers.tileLayers.Add(Layer<BaseMapLayer>("Soil", Assets.SoilCells, mapLayers.transform));
            mapLayers.tileLayers.Add(Layer<ResourceMapLayer>("Coal", Assets.CoalCells, mapLayers.transform));
            mapLayers.tileLayers.Add(Layer<ResourceMapLayer>("Metal", Assets.MetalCells, mapLayers.transform));

            var digger = Ctrl<MapDigger>("MapDigger", OrderMapParts, map.transform);
            digger.digEvent = Assets.DigEvent;
            gdc.MapDigger = digger;

            aStar = Ctrl<AStarController>("AStarController", OrderMapParts, map.transform);
            aStar.system = Asset<AStarSystem>("AStarSystem");
            // The debug tilemap reuses the soil's cell data and sits under the pathfinding object.
            var debug = Layer<DebugPathFindingTileLayer>("DebugPathfinding", Assets.SoilCells, aStar.transform);
            debug.emptyGround = Assets.Empty;
            aStar.debugTilemap = debug;
            gdc.aStarController = aStar;

            var blocker = Add<MapBlockerLayer>("MapBlockerLayer", map.transform);
            blocker.settingsData = Asset<MapBlockerDataSettings>("MapBlockerSettings");
            gdc.map.blockerLayer = blocker;
            gdc.resourceSoil = Assets.SoilCells;
            gdc.resourceCoal = Assets.CoalCells;
            gdc.resourceMetal = Assets.MetalCells;
            gdc.resourceGreenCrystal = Assets.GreenCrystalCells;
            gdc.resourceBlueCrystal = Assets.BlueCrystalCells;

            // Both listeners hang off the digger's object, so every dig reaches both the layers
            // and pathfinding.
            Listen(digger.gameObject, Assets.DigEvent, mapLayers.onDigEvent);
            Listen(digger.gameObject, Assets.DigEvent, aStar.onDig);
        }

        static T Layer<T>(string name, ResourceMapCellData data, Transform parent) where T : BaseMapLayer
        {
            var go = Go(name, parent);
            var tilemap = go.AddComponent<Tilemap>();
            go.AddComponent<TilemapRenderer>();
            var layer = go.AddComponent<T>();
            // The layer gets the tilemap on its own object and the cell data it draws from.
            layer.tilemap = tilemap;
            layer.layerData = data;
            return layer;
        }
    }
}
