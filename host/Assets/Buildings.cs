/*
 * Builds every building asset and the building panel's data in one pass of MakeBuildings. Each
 * building comes from Building, which fills in its identity, texts, cost and an 8×8 cell mask;
 * Provide and Devil wrap Building and add their own settings, and Group packs finished buildings
 * into the panel's categories. The order matters: NeedEffects must exist before Effect indexes it,
 * Skills (made with the characters) before the kitchen takes its cooking skill, and every building
 * before the groups, categories and the settings object s are filled.
 */
using System.Collections.Generic;
using UnityEngine;
using Role = BaseConstruction.BuildingRole;
using Category = ConstructionsManager.ConstructionCategory;
using Task = TaskByTypeImage.TaskByType;

namespace Host
{
    /// <summary>
    /// The buildings: one of each role the jobs need (movement, production, a provide building per need, torture,
    /// research, decoration, market, devil summon, manufacture), grouped by the building panel's categories.
    /// </summary>
    public static partial class Assets
    {
        /// <summary>The panel's categories by number, as the key bindings pass them.</summary>
        public const Category Basic = (Category)1, Tortures = (Category)2, Food = (Category)3, Refinement = (Category)4,
            Drink = (Category)5, Rest = (Category)6, Research = (Category)9, Decorations = (Category)10;

        public static ConstructionsHolder Buildings;
        public static ConstructionHolderCategories BuildingCategories;
        public static BuildingTypes BuildingTypes;
        public static TaskByTypeImage TaskTypes;
        public static SpriteConstruction Ladder, Platform, MushroomFarm, Canteen, WaterPump, Bar, Bed, Toilet, Rack, Whiteboard, Statue,
            Market, SummoningCircle, Kitchen, Altar, Limbo, Gate, Imp;
        public static EffectOnCharType[] NeedEffects;
        public static DevilsPerScenarioSO DevilsPerScenario;
        public static ConstructionPanelUniversalData PanelData;
        public static DevilTypeAndIconContainerSO DevilTypes;
        /// <summary>The building slot's layout for every role (no extra sections).</summary>
        public static BuildingSlotSpecificPreset SlotPreset;

        static void MakeBuildings(HellSettings s)
        {
            // One effect per need, at the same index as Needs, so Effect can pick one by casting a
            // CharacterNeedType to int.
            NeedEffects = new EffectOnCharType[Needs.Length];
            for (int i = 0; i < Needs.Length; i++)
            {
                var e = NeedEffects[i] = SceneKit.Asset<EffectOnCharType>("Effect_" + Needs[i].needName);
                e.needType = Needs[i].needType;
                e.EffectIcon = SceneKit.BlankSprite;
                e.effectNameText = Loc("Effects", Needs[i].needName, Needs[i].needName);
                e.effectDescText = Loc("Effects", Needs[i].needName + "Desc", "Eases " + Needs[i].needName.ToLower() + ".");
            }

            // Ladder and platform are default-role 1×1 movement pieces for 5 dirt, placeable
            // anywhere and by dragging; because their role is DEFAULT, Building leaves them
            // unusable by sinners.
            Ladder = Building(1, "Ladder", Role.DEFAULT, BuildingType.Type.MOVEMENT, 1, 1, Cost((ResourceType.DIRT, 5)), Task.BUILD);
            Ladder.canStandEverywhere = true;
            Ladder.lockGround = false;
            Ladder.changeWalkables = true;
            Ladder.canBeBuildByDrag = true;
            Ladder.buildByDragHorizontalLock = true;
            Platform = Building(8, "Platform", Role.DEFAULT, BuildingType.Type.MOVEMENT, 1, 1, Cost((ResourceType.DIRT, 5)), Task.BUILD);
            Platform.canStandEverywhere = true;
            Platform.lockGround = false;
            Platform.changeWalkables = true;
            // Unlike the ladder, the platform is marked treatAsGround, and it locks dragging
            // vertically rather than horizontally.
            Platform.treatAsGround = true;
            Platform.canBeBuildByDrag = true;
            Platform.buildByDragVerticalLock = true;

            // Production needs no input (UsedProduct is empty): each cycle of time 10 yields 5 of
            // the resource, mushrooms here and water for the pump.
            MushroomFarm = Building(20, "Mushroom farm", Role.PRODUCTION, BuildingType.Type.PRODUCTION, 2, 2, Cost((ResourceType.DIRT, 10)), Task.MANUFACTURE);
            MushroomFarm.productManagement.productionType = new ConstructionProduct.ProductionType
            {
                resourceType = ResourceType.MUSHROOMS, productPerCycle = 5, cycleTime = 10, usedProductsForCreation = new ConstructionProduct.UsedProduct[0],
            };
            WaterPump = Building(22, "Water pump", Role.PRODUCTION, BuildingType.Type.PRODUCTION, 2, 2, Cost((ResourceType.DIRT, 10)), Task.MANUFACTURE);
            WaterPump.productManagement.productionType = new ConstructionProduct.ProductionType
            {
                resourceType = ResourceType.WATER, productPerCycle = 5, cycleTime = 10, usedProductsForCreation = new ConstructionProduct.UsedProduct[0],
            };
            // Canteen and bar take one unit of their product per cycle; bed and toilet ask 0 dirt
            // per cycle.
            Canteen = Provide(21, "Canteen", Food, CharacterNeedType.HUNGER, ResourceType.MUSHROOMS, 1, Task.NEED_HUNGER);
            Bar = Provide(23, "Bar", Drink, CharacterNeedType.THIRST, ResourceType.WATER, 1, Task.NEED_THIRST);
            Bed = Provide(24, "Bed", Rest, CharacterNeedType.TIREDNESS, ResourceType.DIRT, 0, Task.NEED_TIREDNESS);
            Toilet = Provide(25, "Toilet", Basic, CharacterNeedType.EVACUATION, ResourceType.DIRT, 0, Task.NEED_EVACUATION);

            // Torture gives 5 suffering per cycle of time 10 over 2 sim cycles, with tiredness
            // changing by 2 per second through Effect, which needs NeedEffects already filled.
            Rack = Building(30, "Rack", Role.TORTURE, BuildingType.Type.TORTURE, 2, 2, Cost((ResourceType.DIRT, 10), (ResourceType.METAL, 2)), Task.TORTURE);
            Rack.productManagement.tortureType = new ConstructionProduct.TortureType
            {
                sufferingPerCycle = 5, cycleTime = 10, simCyclesCount = 2, effects = new[] { Effect(CharacterNeedType.TIREDNESS, 2f) },
            };
            // The kitchen turns 2 mushrooms into 2 simple meals each cycle; it reads Skills, so
            // MakeCharacters must have run before this.
            Kitchen = Building(70, "Kitchen", Role.MANUFACTURE, BuildingType.Type.MANUFACTURE, 2, 2, Cost((ResourceType.DIRT, 10), (ResourceType.COAL, 2)), Task.MANUFACTURE);
            Kitchen.productManagement.manufactureType = new ConstructionProduct.ManufactureType
            {
                resourceType = ResourceType.SIMPLE_MEAL, productPerCycle = 2, cycleTime = 10, effects = new EffectOnCharAction[0],
                usedProductsForCreation = new[] { new ConstructionProduct.UsedProduct { resourceType = ResourceType.MUSHROOMS, costPerCycle = 2 } },
            };
            Kitchen.buildingSkill = Skills[(int)CharacterSkill.SkillType.COOKING];
            Whiteboard = Building(10, "Whiteboard", Role.RESEARCH, BuildingType.Type.RESEARCH, 2, 2, Cost((ResourceType.DIRT, 10)), Task.MANUFACTURE);
            Statue = Building(40, "Statue", Role.DECORATION, BuildingType.Type.DECORATION, 1, 2, Cost((ResourceType.DIRT, 5)), Task.BUILD);
            Market = Building(50, "Market", Role.MARKET, BuildingType.Type.SPECIAL, 3, 2, Cost((ResourceType.DIRT, 20)), Task.BUILD);
            SummoningCircle = Building(60, "Summoning circle", Role.SUMMON_DEVIL, BuildingType.Type.DEVIL, 2, 2, Cost((ResourceType.DIRT, 20), (ResourceType.COAL, 5)), Task.BUILD);
            // The market grows with its level: each level up replaces it by the next one (free of cost), up to the fifth
            // (the end goal BuildMarket5).
            var level = Market;
            // Trace: n = 2..5 gives ids 51..54 and object names Market2..Market5, chained Market →
            // Market2 → … → Market5; only the first market goes into a panel group, and Market5's
            // upgrade option is not set here.
            for (int n = 2; n <= 5; n++)
            {
                var next = Building(49 + n, "Market", Role.MARKET, BuildingType.Type.SPECIAL, 3, 2, Cost(), Task.BUILD);
                next.name = "Market" + n;
                level.desc.upgradeBuildingOption = next;
                level = next;
            }
            Altar = Building(80, "Altar", Role.ARTIFACTS, BuildingType.Type.SPECIAL, 2, 2, Cost((ResourceType.DIRT, 10)), Task.BUILD);
            // Where the sinners in limbo wait: its card buys one back for suffering.
            Limbo = Building(26, "Limbo", Role.SUMMON, BuildingType.Type.SPECIAL, 2, 2, Cost((ResourceType.DIRT, 10)), Task.BUILD);
            // Set after Building, which had made both flags true for the SUMMON role; the gate
            // below does the same for HELLPROGRESS.
            Limbo.canBeUsedByCharacter = Limbo.canByUsedDirectlyByPlayer = false;
            // The gate the sinners come through; its card shows the hell's progress.
            Gate = Building(1000, "Gate", Role.HELLPROGRESS, BuildingType.Type.SPECIAL, 2, 3, Cost(), Task.BUILD);
            Gate.lockDeconstruction = true;
            Gate.canBeUsedByCharacter = Gate.canByUsedDirectlyByPlayer = false;

            PanelData = SceneKit.Asset<ConstructionPanelUniversalData>("ConstructionPanelData");
            // One blank sprite stands in for every arrow, add and cancel icon, and the timer
            // animation gets four sprites.
            PanelData._NoSkillRequiredImage = PanelData._Add = PanelData._Cancel = PanelData._ArrowGreenUp = PanelData._ArrowGreenDown
                = PanelData._ArrowRedUp = PanelData._ArrowRedDown = SceneKit.BlankSprite;
            PanelData._TimerAnimationSprites = new List<Sprite>(SceneKit.Sprites(4));
            // The texts every building card shares.
            PanelData.cycleName = Loc("BuildingCard", "Cycle", "Cycle");
            PanelData.cycleDescription = Loc("BuildingCard", "CycleDescription", "The time one cycle takes");
            PanelData.cycleInSummaryName = Loc("BuildingCard", "CycleInSummary", "Cycle time");
            PanelData.cycleInSummary = Loc("BuildingCard", "CycleInSummaryDescription", "The time one cycle takes with the sinners at work");
            PanelData.typeName = Loc("BuildingCard", "Type", "Type");
            PanelData.typeDescription = Loc("BuildingCard", "TypeDescription", "What the building does");
            PanelData.productName = Loc("BuildingCard", "Product", "Product");
            PanelData.productDescription = Loc("BuildingCard", "ProductDescription", "What the building gives each cycle");
            PanelData.noResourcesWarning = Loc("BuildingCard", "NoResources", "Not enough resources");
            PanelData.disabledLabel = Loc("BuildingCard", "Disabled", "Disabled");
            PanelData.noSinnersWarning = Loc("BuildingCard", "NoSinners", "No sinners");
            PanelData.upgradeeDescriptionName = Loc("BuildingCard", "Upgrade", "Upgrade");
            PanelData.upgradeeDescription = Loc("BuildingCard", "UpgradeDescription", "Upgrades the building to its next level");
            DevilTypes = SceneKit.Asset<DevilTypeAndIconContainerSO>("DevilTypes");
            // One entry per aura name with its fallback type text; the aura string also makes the
            // text key, so "imp" reads Type_imp.
            foreach (var (aura, type) in new[] { ("imp", "Tormentor"), ("overseer", "Taskmaster"), ("scribe", "Scholar"), ("default", "Devil") })
                DevilTypes.DevilTypeAndIcons.Add(SceneKit.Set(new DevilTypeAndIcon(), ("devilsTypeOfAura", aura),
                    ("devilsIcon", SceneKit.BlankSprite), ("typeText", Loc("Devils", "Type_" + aura, type))));
            SlotPreset = SceneKit.Asset<BuildingSlotSpecificPreset>("DefaultSlotPreset");
            SlotPreset.role.Add(Role.DEFAULT);
            // A devil for each slot of the summoning circle's card, each of its own aura type (the type is in the devil's name):
            // the imp's victims suffer more, the buildings around the overseer work faster, the scribe speeds up research.
            Imp = Devil(90, "Imp", SceneKit.Set(SceneKit.Asset<SufferingDevilEffect>("ImpEffect"), ("Range", 5)), "Its victims suffer more.");
            var overseer = Devil(91, "Overseer", SceneKit.Set(SceneKit.Asset<ProductionDevilEffect>("OverseerEffect"), ("Range", 5), ("DecreaseCycleValue", 1)),
                "The buildings around him work faster.");
            var scribe = Devil(92, "Scribe", SceneKit.Set(SceneKit.Asset<ResearchDevilEffect>("ScribeEffect"), ("AddToMultiplierValue", 0.5f)), "Research goes faster.");
            DevilsPerScenario = SceneKit.Asset<DevilsPerScenarioSO>("DevilsPerScenario");
            // Only Imp keeps a field of its own; overseer and scribe are held only by this default
            // list, and the per-scenario list is left empty.
            SceneKit.Set(DevilsPerScenario, ("defaultDevilsForScenario", new BaseConstruction[] { Imp, overseer, scribe }), ("devilsPerScenario", new DevilsPanelPerScenario[0]));

            // The gate is held apart in Buildings.gate; Limbo sits under Decorations, and the
            // devils and the upper market levels belong to no group.
            Buildings = SceneKit.Asset<ConstructionsHolder>("Buildings");
            Buildings.gate = Gate;
            Buildings.buildings = new[]
            {
                Group(Basic, "Basic", Ladder, Platform, Toilet, Market, SummoningCircle), Group(Tortures, "Tortures", Rack),
                Group(Food, "Food", MushroomFarm, Canteen), Group(Refinement, "Refinement", Kitchen), Group(Drink, "Drink", WaterPump, Bar),
                Group(Rest, "Rest", Bed), Group(Research, "Research", Whiteboard), Group(Decorations, "Decorations", Statue, Altar, Limbo),
            };
            BuildingCategories = SceneKit.Asset<ConstructionHolderCategories>("BuildingCategories");
            // One category per group, in the same order and keyed by the group's name; the
            // fallback description is Group's "<name> buildings." text.
            foreach (var g in Buildings.buildings)
                BuildingCategories.categories.Add(new ConstructionHolderCategory
                {
                    category = g.category, categoryNameText = Loc("BuildingCategories", g.name, g.name),
                    categoryDescriptionText = Loc("BuildingCategories", g.name + "Desc", g.categoryDescription),
                });
            BuildingTypes = SceneKit.Asset<BuildingTypes>("BuildingTypes");
            // Every enum value gets an entry whose fallback text comes from Title, e.g. PRODUCTION
            // → "Production".
            foreach (BuildingType.Type t in System.Enum.GetValues(typeof(BuildingType.Type)))
                BuildingTypes.types.Add(new BuildingType { type = t, typeLocalizedText = Loc("BuildingTypes", t.ToString(), Title(t.ToString())) });
            TaskTypes = SceneKit.Asset<TaskByTypeImage>("TaskTypes");
            var tasks = new List<TaskByTypeImage.TaskByTypeElement>();
            // Every task gets blank on/off sprites; the description key is the enum name plus Desc
            // (NEED_HUNGER → NEED_HUNGERDesc), and both texts fall back to Title, e.g. "Need
            // hunger".
            foreach (Task t in System.Enum.GetValues(typeof(Task)))
                tasks.Add(new TaskByTypeImage.TaskByTypeElement
                {
                    name = t.ToString(), typeElem = t, onSprite = SceneKit.BlankSprite, offSprite = SceneKit.BlankSprite,
                    localizedName = Loc("Tasks", t.ToString(), Title(t.ToString())), localizedDesc = Loc("Tasks", t + "Desc", Title(t.ToString())),
                });
            TaskTypes.elements = tasks.ToArray();
            // The building holder reaches s twice: by name through SceneKit.Set into allBuildings,
            // and as the only entry of constrHolder.
            SceneKit.Set(s, ("allBuildings", Buildings));
            s.constrHolder = new[] { Buildings };
        }

        /// <summary>A devil, bought with essence at the summoning circle and placed like a building: it appears over 5 s and stays a minute.</summary>
        static SpriteConstruction Devil(int id, string name, DevilEffect effect, string description)
        {
            // Starts from Building and then overrides it: 300 essence, 5 work points instead of
            // 60, a lifetime fixed at 60 by equal min and max, and no sinner needed to build it.
            var d = Building(id, name, Role.DEVIL, BuildingType.Type.DEVIL, 1, 2, Cost((ResourceType.ESSENCE, 300)), Task.BUILD);
            d.isDevil = true;
            d.workPointsToBuild = 5;
            d.devilTime = d.devilTimeMin = d.devilTimeMax = 60f;
            d.devilEffect = effect;
            d.DevilGenericName = Loc("Devils", name, name);
            d.DevilDescText = Loc("Devils", name + "Desc", description);
            d.DevilAvatar = SceneKit.BlankSprite;
            d.desc.needSimToBuild = false;
            return d;
        }

        static ConstructionsHolder.BuildingsGroup Group(Category category, string name, params SpriteConstruction[] buildings)
        {
            // Each building becomes a level group holding only itself, so a group of n buildings
            // has n one-construction levels; the category name and description are both made from
            // the name.
            var levels = new ConstructionsHolder.ConstructionLevelGroup[buildings.Length];
            for (int i = 0; i < buildings.Length; i++)
                levels[i] = new ConstructionsHolder.ConstructionLevelGroup { constructions = new[] { buildings[i] } };
            return new ConstructionsHolder.BuildingsGroup { name = name, categoryName = name, categoryDescription = name + " buildings.", category = category, constructions = levels };
        }

        static EffectOnCharAction Effect(CharacterNeedType need, float perSecond)
        {
            // The asset name joins the need and the rate, e.g. TIREDNESS with 2 →
            // Effect_TIREDNESS2; NeedEffects must already be filled, in CharacterNeedType order,
            // when this runs.
            var e = SceneKit.Asset<EffectOnCharAction>("Effect_" + need + perSecond);
            e.type = NeedEffects[(int)need];
            e.valuePerSec = perSecond;
            return e;
        }

        /// <summary>A building that satisfies a need: a sinner sits in it for a few cycles and each cycle takes the resource.</summary>
        static SpriteConstruction Provide(int id, string name, Category category, CharacterNeedType need, ResourceType resource, float perCycle, Task task)
        {
            // Every provide building is 1×2 for 5 dirt, with cycles of time 5 and 2 sim cycles;
            // its effect changes the need by −20 per second, and Building admits only one sinner
            // at a time for the PROVIDE role.
            var b = Building(id, name, Role.PROVIDE, BuildingType.Type.PROVIDE, 1, 2, Cost((ResourceType.DIRT, 5)), task);
            b.productManagement.provideType = new ConstructionProduct.ProvideType
            {
                resourceType = resource, productPerCycle = perCycle, cycleTime = 5, simCyclesCount = 2,
                effect = new[] { Effect(need, -20f) }, showWarningNoResources = true,
            };
            return b;
        }

        /// <summary>
        /// A building of width × height cells standing on the floor; a sinner builds and uses it from its bottom row.
        /// Cells are row-major in an 8×8 grid from the bottom-left cell.
        /// </summary>
        static SpriteConstruction Building(int id, string name, Role role, BuildingType.Type type, int width, int height, ResourcesValues cost, Task task)
        {
            // The name with its spaces dropped keys the asset and its texts: "Mushroom farm" →
            // MushroomFarm, MushroomFarmDesc, MushroomFarmPanel, MushroomFarmHover.
            string key = name.Replace(" ", "");
            var b = SceneKit.Asset<SpriteConstruction>(key);
            b.constructionID = id;
            b.constructionName = name;
            b.role = role;
            b.constructionTaskType = task;
            // 60 work points unless a caller overrides it, as Devil does.
            b.workPointsToBuild = 60;
            // The player may also drop a sinner into any building sinners use.
            b.canBeUsedByCharacter = b.canByUsedDirectlyByPlayer = role != Role.DEFAULT && role != Role.DECORATION;
            // PROVIDE buildings hold one sinner, every other role two.
            b.maxCharsUsingObject = role == Role.PROVIDE ? 1 : 2;
            // For the 3×2 market: sizeSquare is 3 and centerPoint is (1.5, 1).
            b.sizeSquare = Mathf.Max(width, height);
            b.centerPoint = new Vector2(width * 0.5f, height * 0.5f);
            b.prepareSprite = b.constructionSprite = b.visualSprite = b.destroyingSprite = b.destroyedSprite = SceneKit.BlankSprite;
            b.layers = new ConstructionLayerData[0];
            b.layersForCharUse = new ConstructionLayerData[0];
            b.buildingTraits = new CharacterSubTrait[0];
            var d = b.desc;
            d.name = name;
            d.cost = cost;
            d.constructionType = type;
            d.constructionTypeString = type.ToString();
            d.buildingName = Loc("Buildings", key, name);
            d.buildingDescription = Loc("Buildings", key + "Desc", "The " + name.ToLower() + ".");
            d.buildingDescriptionInBuildingPaneel = Loc("Buildings", key + "Panel", "The " + name.ToLower() + ".");
            d.HoverText = Loc("Buildings", key + "Hover", name);
            d.outlineBuildingCard = d.outlineBuildingsPanel = d.iconBuildingPanel_BuildingType = SceneKit.BlankSprite;
            var e = b.getConstrElements();
            // All eight masks have 64 entries, one per cell of the 8×8 grid, so any width or
            // height above 8 is cut off at the grid's edge.
            e.constructionSize = new bool[64];
            e.constructionSizeWalkable = new bool[64];
            e.constructionWalkable = new bool[64];
            e.constructionBlockmap = new bool[64];
            e.constructionActionDirections = new MapTileAllowActionDirection[64];
            e.startUseConstructioAllowedPositions = new MapTileAllowActionDirection[64];
            e.electricityConnectionAllowedPositions = new bool[64];
            e.waterConnectionAllowedPositions = new bool[64];
            for (int i = 0; i < 64; i++)
            {
                // Trace for width 3 and height 2: inside holds cells 0, 1, 2 and 8, 9, 10; only
                // cells 0, 1 and 2, the bottom row, are walkable.
                int row = i / 8, column = i % 8;
                bool inside = row < height && column < width;
                e.constructionSize[i] = e.constructionSizeWalkable[i] = inside;
                e.constructionWalkable[i] = inside && row == 0;
                e.constructionActionDirections[i] = new MapTileAllowActionDirection();
                e.startUseConstructioAllowedPositions[i] = new MapTileAllowActionDirection();
                // Only bottom-row cells get allowInfo[4] set to 1 in both direction arrays; every
                // other cell keeps its new, unset entry.
                if (inside && row == 0)
                    e.constructionActionDirections[i].allowInfo[4] = e.startUseConstructioAllowedPositions[i].allowInfo[4] = 1;
            }
            return b;
        }
    }
}
