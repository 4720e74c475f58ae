using System.Collections.Generic;

namespace Host
{
    /// <summary>
    /// The map editor's data: its resources (soil, coal, metal and the two crystals, each painted on its layer, and the
    /// empty one that clears), the random brush's weights and the decorations it places.
    /// </summary>
    public static partial class Assets
    {
        static MapEditorResources editorResources;
        static MapEditorResource editorEmpty;
        static MapEditorRanges editorRanges;
        static DecorationsContainer decorations;

        /// <summary>The resources a brush paints; the first is the soil the others lie in.</summary>
        public static MapEditorResources EditorResources { get { MakeEditor(); return editorResources; } }
        /// <summary>What the right mouse button paints: an empty cell.</summary>
        public static MapEditorResource EditorEmpty { get { MakeEditor(); return editorEmpty; } }
        /// <summary>The random brush's weight of each resource.</summary>
        public static MapEditorRanges EditorRanges { get { MakeEditor(); return editorRanges; } }
        public static DecorationsContainer MapDecorations { get { MakeEditor(); return decorations; } }

        static void MakeEditor()
        {
            if (editorResources)
                return;
            Make();
            editorResources = SceneKit.Asset<MapEditorResources>("MapEditorResources");
            editorResources.resources = new List<MapEditorResource>
            {
                EditorResource("Soil", SoilCells, MapEditorHandler.layers.LAYER_BASE, MapEditorResource.size.SMALL),
                EditorResource("Coal", CoalCells, MapEditorHandler.layers.LAYER_COAL, MapEditorResource.size.MEDIUM),
                EditorResource("Metal", MetalCells, MapEditorHandler.layers.LAYER_METAL, MapEditorResource.size.MEDIUM),
                EditorResource("BlueCrystal", BlueCrystalCells, MapEditorHandler.layers.LAYER_CRYSTALS_BLUE, MapEditorResource.size.SMALL, inGround: false),
                EditorResource("GreenCrystal", GreenCrystalCells, MapEditorHandler.layers.LAYER_CRYSTALS_GREEN, MapEditorResource.size.SMALL, inGround: false),
            };
            editorEmpty = EditorResource("Empty", null, MapEditorHandler.layers.LAYER_BASE, MapEditorResource.size.SMALL, inGround: false);
            editorEmpty.Type = Empty;
            editorRanges = SceneKit.Asset<MapEditorRanges>("MapEditorRanges");
            editorRanges.ranges = new[] { 6, 2, 2, 1, 1 };
            decorations = SceneKit.Asset<DecorationsContainer>("DecorationsContainer");
            decorations.decorations = new[] { Decoration("Bones", 0), Decoration("Skull", 1) };
        }

        static MapEditorResource EditorResource(string name, ResourceMapCellData cells, MapEditorHandler.layers layer, MapEditorResource.size size, bool inGround = true)
        {
            var r = SceneKit.Asset<MapEditorResource>(name);
            r.layer = layer;
            r.Size = size;
            r.inGround = inGround;
            if (cells != null)
            {
                r.Type = cells.groundType;
                r.usedResourceTile = cells.defaultCell;
            }
            return r;
        }

        static DecorationType Decoration(string name, int id)
        {
            var d = SceneKit.Asset<DecorationType>(name);
            d.name_ = name;
            d.typeID = id;
            d.visual = SceneKit.BlankSprite;
            d.tile = SceneKit.Asset<TileGroundType>(name + "Tile");
            return d;
        }
    }
}
