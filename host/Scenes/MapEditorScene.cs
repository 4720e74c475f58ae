using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Host
{
    /// <summary>
    /// "MapEditor", the developers' scene that no menu loads (the start opens it with `--scene MapEditor`): MapEditorHandler
    /// over the map asset, a tilemap a layer under the Grid (soil, coal, metal, blue and green crystals) with its
    /// MapEditorLayer, the overlay, decorations and question-mark tilemaps, the brush and the camera (arrows move it, the
    /// wheel zooms). The left mouse button paints the brush into the map's cells, the right one empties them, the middle
    /// one places a decoration (a question mark with LeftControl). The tools panel picks a resource, the brush's size,
    /// the random brush, a decoration, clears or fills the map and updates its cells.
    /// </summary>
    public static class MapEditorScene
    {
        public static void Build()
        {
            var camera = SceneKit.MainCamera();
            camera.orthographicSize = Screen.height / GameScene.PixelsPerCell / 2f;
            camera.transform.position = new Vector3(Assets.StartPos.x, Assets.StartPos.y, -10f);
            camera.gameObject.AddComponent<MapEditorCamera>();

            var grid = SceneKit.Add<Grid>("Grid");
            var cells = new[] { Assets.SoilCells, Assets.CoalCells, Assets.MetalCells, Assets.BlueCrystalCells, Assets.GreenCrystalCells };
            var tilemaps = new List<Tilemap>();
            var layers = new List<MapEditorLayer>();
            foreach (var data in cells)
            {
                var tilemap = Tilemap(data.groundType.name + "Layer", grid.transform);
                var layer = tilemap.gameObject.AddComponent<MapEditorLayer>();
                layer.layerData = data;
                tilemaps.Add(tilemap);
                layers.Add(layer);
            }
            var overlay = Tilemap("Overlay", grid.transform);

            var brush = SceneKit.Add<MapEditorBrush>("Brush");
            brush.Grid = grid;
            brush.Overlay = overlay;
            brush.Resources = Assets.EditorResources;
            brush.Range = Assets.EditorRanges;

            var canvas = SceneKit.Canvas();
            var tools = SceneKit.Ui("Tools", canvas, 200, Screen.height);
            tools.localPosition = new Vector3(0f, Screen.height, 0f);

            var go = SceneKit.Go("MapEditorHandler", active: false);
            var handler = go.AddComponent<MapEditorHandler>();
            handler.tilemaps = tilemaps;
            handler.MapEditorLayers = layers;
            handler.tilemap = tilemaps[0];
            handler.tileRender = tilemaps[0].GetComponent<TilemapRenderer>();
            handler.grid = grid;
            handler.tilemapOverlay = overlay;
            handler.decors = Tilemap("Decorations", grid.transform);
            handler.questionMarks = Tilemap("QuestionMarks", grid.transform);
            handler.specialObjectTile = SceneKit.Asset<TileGroundType>("QuestionMarkTile");
            handler.container = Assets.MapDecorations;
            handler.map = Assets.Map;
            handler.empty = Assets.Empty;
            handler.EditorResources = Assets.EditorResources;
            handler.ResourceEmpty = Assets.EditorEmpty;
            handler.brush = brush;
            handler.ToolsTransform = handler.ToolsRectTransform = tools;

            var resources = Assets.EditorResources.resources;
            for (int i = 0; i < resources.Count; i++)
            {
                int index = i;
                SceneKit.Button(resources[i].name, tools, resources[i].name, () => handler.SelectResource(index));
            }
            SceneKit.Button("BrushBigger", tools, "Brush +", () => brush.ChangeBrushSizeBy(1));
            SceneKit.Button("BrushSmaller", tools, "Brush -", () => brush.ChangeBrushSizeBy(-1));
            SceneKit.Button("RandomBrush", tools, "Random brush", brush.randomizeMode);
            foreach (var decoration in Assets.MapDecorations.decorations)
            {
                int id = decoration.typeID;
                SceneKit.Button(decoration.name, tools, decoration.name_, () => handler.setSelectedDecor(id));
            }
            SceneKit.Button("ClearMap", tools, "Clear the map", () => handler.resetMap(false));
            SceneKit.Button("FillMap", tools, "Fill the map", () => handler.resetMap(true));
            SceneKit.Button("UpdateMap", tools, "Update the map", handler.updateMap);
            go.SetActive(true);
        }

        static Tilemap Tilemap(string name, Transform grid)
        {
            var tilemap = SceneKit.Add<Tilemap>(name, grid);
            tilemap.gameObject.AddComponent<TilemapRenderer>();
            return tilemap;
        }
    }
}
