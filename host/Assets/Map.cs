using UnityEngine;

namespace Host
{
    /// <summary>The map: ground types, the grid (made by its generator, as the editor saved it), its tiles and the scenario map.</summary>
    public static partial class Assets
    {
        /// <summary>Cells per side; the grid is square (cells are indexed x * columns + y).</summary>
        public const int MapSize = 100;

        /// <summary>The start cave: empty from x = StartPos.x - 12 to + 11 and y = StartPos.y to + 4, soil below it.</summary>
        public static readonly Vector2Int StartPos = new Vector2Int(50, 50);

        public static GroundType Empty, Soil, Coal, Metal, GreenCrystal, BlueCrystal;
        public static ResourceMapCellData SoilCells, CoalCells, MetalCells, GreenCrystalCells, BlueCrystalCells;
        public static MapDataInfo Map;
        public static GameEvent DigEvent, SpecialObjectsEvent;
        /// <summary>The marks over cells with work to do (dig, build, deconstruct ...), one sprite set per command.</summary>
        public static ZalvaTor.HellArchitect.Map.Marks.MarksSpriteContainer MarkSprites;

        static GroundType Ground(string name, int id, GroundType.GroundTypeEnum type, int points, int extra = 0)
        {
            var g = SceneKit.Asset<GroundType>(name);
            g.typeID = id;
            g.groundName = name;
            g.type = type;
            g.workPointsToDig_Default = points;
            g.workPointsToDig_Small = extra;
            g.workPointsToDig_Medium = extra * 2;
            g.workPointsToDig_Big = extra * 3;
            return g;
        }

        static TileGroundType Tile(string name, GroundType ground)
        {
            var t = SceneKit.Asset<TileGroundType>(name);
            t.groundType = ground;
            return t;
        }

        static ResourceMapCellData Cells(GroundType ground)
        {
            var c = SceneKit.Asset<ResourceMapCellData>(ground.name + "Cells");
            c.groundType = ground;
            c.defaultCell = Tile(ground.name + "Tile", ground);
            c.usedOnDig = Tile(ground.name + "DugTile", Empty);
            c.usedTilesRanges = c.usedTilesRanges2 = c.usedTilesRanges3 = new[] { 5, 10, 15 };
            c.usedTiles = new[] { Tile(ground.name + "SmallTile", ground), Tile(ground.name + "MediumTile", ground), Tile(ground.name + "BigTile", ground) };
            return c;
        }

        static void MakeMap()
        {
            Empty = Ground("Empty", 0, GroundType.GroundTypeEnum.GTE_EMPTY, 0);
            Soil = Ground("Soil", 1, GroundType.GroundTypeEnum.GTE_SOIL, 30);
            Metal = Ground("Metal", 2, GroundType.GroundTypeEnum.GTE_METAL, 30, 10);
            Coal = Ground("Coal", 3, GroundType.GroundTypeEnum.GTE_COAL, 30, 10);
            GreenCrystal = Ground("GreenCrystal", 5, GroundType.GroundTypeEnum.GTE_GREEN_CRYSTAL, 60, 20);
            BlueCrystal = Ground("BlueCrystal", 6, GroundType.GroundTypeEnum.GTE_BLUE_CRYSTAL, 60, 20);
            SoilCells = Cells(Soil);
            CoalCells = Cells(Coal);
            MetalCells = Cells(Metal);
            GreenCrystalCells = Cells(GreenCrystal);
            BlueCrystalCells = Cells(BlueCrystal);
            DigEvent = SceneKit.Asset<GameEvent>("DigEvent");
            SpecialObjectsEvent = SceneKit.Asset<GameEvent>("SpecialObjectsEvent");

            var grid = Grid("MapGrid", 7);

            MarkSprites = new ZalvaTor.HellArchitect.Map.Marks.MarksSpriteContainer();
            var marks = new System.Collections.Generic.List<ZalvaTor.HellArchitect.Map.Marks.MarksSpriteContainer.SpriteMark>();
            foreach (CommandType command in System.Enum.GetValues(typeof(CommandType)))
                marks.Add(new ZalvaTor.HellArchitect.Map.Marks.MarksSpriteContainer.SpriteMark
                {
                    typeCommand = command, freeState = SceneKit.BlankSprite, assignedState = SceneKit.BlankSprite, inWork = SceneKit.BlankSprite,
                    freeState_Color = Color.white, assignedState_Color = Color.yellow, inWork_Color = Color.green,
                });
            MarkSprites.marksType = marks.ToArray();

            Map = SceneKit.Asset<MapDataInfo>("MapData");
            Map.settings = Settings;
            Map.map = grid;
        }

        /// <summary>A grid of MapSize cells a side with its own generator, generated from the seed.</summary>
        static MapGrid Grid(string name, int seed)
        {
            var grid = SceneKit.Asset<MapGrid>(name);
            grid.columnsCount = grid.rowsCount = MapSize;
            grid.seed = seed;
            var generator = SceneKit.Asset<BaseMapGenerator>(name + "Generator");
            generator.map = grid;
            generator.minMapSize = SceneKit.Asset<Vector2Value>("MinMapSize");
            generator.fillPercent = 100;
            generator.startPos = StartPos;
            generator.startPosWidthHalf = 12;
            generator.empty = Empty;
            generator.baseSoil = Soil;
            generator.additionalGrounds = new[]
            {
                Group(Coal, 4, 8, 2, 4), Group(Metal, 5, 10, 2, 4),
            };
            grid.generator = generator;
            // The editor saved the generated grid into the asset (generated, then its resources laid again, which leaves
            // the cells without a resource holding none); the game never generates it.
            Random.InitState(seed);
            generator.generate();
            generator.updateResources();
            return grid;
        }

        /// <summary>The architect mode's maps: as many as its prize counts, each its own asset with its own grid, a star harder each.</summary>
        public static readonly string[] ArchitectMapNames = { "Pit", "Furnace", "Abyss" };

        static System.Collections.Generic.List<MapDataInfo> ArchitectMaps()
        {
            var maps = new System.Collections.Generic.List<MapDataInfo>();
            for (int i = 0; i < ArchitectMapNames.Length; i++)
            {
                var map = SceneKit.Asset<MapDataInfo>(ArchitectMapNames[i]);
                map.settings = Settings;
                map.map = Grid(ArchitectMapNames[i] + "Grid", 11 + i);
                map.Difficulty = i + 1;
                maps.Add(map);
            }
            return maps;
        }

        static BaseMapGenerator.GroundTypeForAddInfo Group(GroundType ground, int minRadius, int maxRadius, int minCount, int maxCount) =>
            new BaseMapGenerator.GroundTypeForAddInfo
            {
                resourceType = ground, resourceValues = new[] { 3f, 6f, 10f },
                minRadiusBetweenGroups = minRadius, maxRadiusBetweenGroups = maxRadius,
                minSingleGroupCount = minCount, maxSingleGroupCount = maxCount,
            };
    }
}
