using UnityEngine;
using Role = BaseConstruction.BuildingRole;
using Task = TaskByTypeImage.TaskByType;

namespace Host
{
    /// <summary>
    /// What the buildings' systems run on beyond their roles: the oven and its cookies, the upgrade chains (the mushroom
    /// farm's and a monument's), the torture buildings' traits, a DLC pack and the decoration modifier's curve.
    /// </summary>
    public static partial class Assets
    {
        public static SpriteConstruction Oven, MushroomFarm2, LordsMonument, IronMaiden;
        public static BuildingsDlcPack Dlc;
        public static CookiesCost[] CookieCosts;
        /// <summary>The cookies by number: their names, and what eating one does (Character.ConsumeCookie).</summary>
        public static readonly (string name, string effect)[] Cookies =
        {
            ("Toil cookie", "Eases hunger; works faster and needs less"), ("Haste cookie", "Eases hunger; works and walks faster"),
            ("Wander cookie", "Eases hunger; walks faster far from the centre"), ("Hearty cookie", "Eases hunger a lot"),
            ("Calm cookie", "Eases hunger; keeps sanity and thirst longer"),
        };

        static void MakeContent()
        {
            MakeCookies();

            // The mushroom farm's next level gives more each cycle; its cost is the upgrade's price.
            MushroomFarm2 = Building(27, "Mushroom farm", Role.PRODUCTION, BuildingType.Type.PRODUCTION, 2, 2, Cost((ResourceType.DIRT, 20), (ResourceType.COAL, 5)), Task.MANUFACTURE);
            MushroomFarm2.name = "MushroomFarm2";
            MushroomFarm2.constructionLevel = 2;
            MushroomFarm2.productManagement.productionType = new ConstructionProduct.ProductionType
            {
                resourceType = ResourceType.MUSHROOMS, productPerCycle = 8, cycleTime = 10, usedProductsForCreation = new ConstructionProduct.UsedProduct[0],
            };
            MushroomFarm.desc.upgradeBuildingOption = MushroomFarm2;

            // A monument for the first scenario's builders, a statue of the Lord of Hell (the prologue's own stands in
            // Tutorials.cs): started from its card, each next level rises anew for its suffering.
            var monument3 = Building(43, "Monument of the Lord", Role.MONUMENT, BuildingType.Type.SPECIAL, 2, 3, Cost((ResourceType.SUFFERING, 40)), Task.BUILD);
            var monument2 = Building(42, "Monument of the Lord", Role.MONUMENT, BuildingType.Type.SPECIAL, 2, 3, Cost((ResourceType.SUFFERING, 20)), Task.BUILD);
            LordsMonument = Building(41, "Monument of the Lord", Role.MONUMENT, BuildingType.Type.SPECIAL, 2, 3, Cost((ResourceType.DIRT, 20)), Task.BUILD);
            monument3.name = "LordsMonument3";
            monument2.name = "LordsMonument2";
            monument2.constructionLevel = 2;
            monument3.constructionLevel = 3;
            // A started level rises by itself over its time (the card's timer).
            monument2.workPointsToBuild = monument3.workPointsToBuild = 30;
            monument2.desc.needSimToBuild = monument3.desc.needSimToBuild = false;
            LordsMonument.desc.upgradeBuildingOption = monument2;
            monument2.desc.upgradeBuildingOption = monument3;
            AddTo(Decorations, LordsMonument);

            // A rack breaks the strong best; in a devil's area every sinner's traits count.
            Rack.buildingTraits = new[] { Traits[0] };

            // A DLC pack holding one torture: the build panel shows it only to an owner of the pack.
            Dlc = SceneKit.Asset<BuildingsDlcPack>("BuildingsDlcPack");
            Dlc.type = DlcPack.DLCName.DLC01;
            Dlc.DLCID = new Steamworks.AppId_t(1001);
            IronMaiden = Building(31, "Iron maiden", Role.TORTURE, BuildingType.Type.TORTURE, 1, 2, Cost((ResourceType.DIRT, 10), (ResourceType.METAL, 4)), Task.TORTURE);
            IronMaiden.productManagement.tortureType = new ConstructionProduct.TortureType
            {
                sufferingPerCycle = 8, cycleTime = 10, simCyclesCount = 2, effects = new[] { Effect(CharacterNeedType.TIREDNESS, 3f) },
            };
            IronMaiden.buildingTraits = new[] { Traits[1] };
            SceneKit.Set(IronMaiden.desc.DLCContent, ("dlcPack", (DlcPack)Dlc));
            Dlc.BuildingsIncludeed.Add(Group(Tortures, "Tortures", IronMaiden));
            AddTo(Tortures, IronMaiden);

            // The more decoration around a sinner (0..2 points, sampled at 0..4), the more the decoration's perks count.
            ModifiersData.inDecoration.decoImpactCurve = new AnimationCurve(new Keyframe(0f, 1f, 0.25f, 0.25f), new Keyframe(4f, 2f, 0.25f, 0.25f));
        }

        /// <summary>
        /// The oven (food, built by the sinners): once built it bakes the cookie chosen on its card for the cookie's
        /// cost, one a cycle. The cookies' costs are found under "CookieCosts/", the resources under "Resources/".
        /// </summary>
        static void MakeCookies()
        {
            Oven = Building(3004, "Oven", Role.OVEN, BuildingType.Type.PRODUCTION, 2, 2, Cost((ResourceType.DIRT, 10), (ResourceType.COAL, 5)), Task.BUILD);
            Oven.canBeUsedByCharacter = Oven.canByUsedDirectlyByPlayer = false;
            AddTo(Food, Oven);
            foreach (var r in ResourcesData.resources)
                StandIn.AddResource("Resources/" + r.Type, r);
            var costs = new[]
            {
                Cost((ResourceType.MUSHROOMS, 4), (ResourceType.WATER, 2), (ResourceType.DIRT, 2)),
                Cost((ResourceType.MUSHROOMS, 4), (ResourceType.WATER, 4), (ResourceType.COAL, 2)),
                Cost((ResourceType.MUSHROOMS, 6), (ResourceType.WATER, 2), (ResourceType.METAL, 2)),
                Cost((ResourceType.MUSHROOMS, 8), (ResourceType.WATER, 4), (ResourceType.DIRT, 4)),
                Cost((ResourceType.MUSHROOMS, 4), (ResourceType.WATER, 6), (ResourceType.GREEN_CRYSTAL, 2)),
            };
            CookieCosts = new CookiesCost[costs.Length];
            for (int i = 0; i < costs.Length; i++)
            {
                var c = CookieCosts[i] = SceneKit.Asset<CookiesCost>("Cookie" + i);
                c.resources = costs[i].resourceValues.ConvertAll(v => ResourcesData.findResource(v.type)).ToArray();
                c.resourceAmount = costs[i].resourceValues.ConvertAll(v => v.value).ToArray();
                StandIn.AddResource("CookieCosts/Cookie" + i, c);
            }
        }

        /// <summary>Adds the buildings to the end of their category's group.</summary>
        static void AddTo(ConstructionsManager.ConstructionCategory category, params SpriteConstruction[] buildings)
        {
            var group = System.Array.Find(Buildings.buildings, g => g.category == category);
            var levels = new System.Collections.Generic.List<ConstructionsHolder.ConstructionLevelGroup>(group.constructions);
            foreach (var b in buildings)
                levels.Add(new ConstructionsHolder.ConstructionLevelGroup { constructions = new[] { b } });
            group.constructions = levels.ToArray();
        }
    }
}
