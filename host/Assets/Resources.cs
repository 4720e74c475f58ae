/*
 * Builds one resource asset per resource type and registers them all in ResourcesData, after first
 * making the resources-added event that ResourcesData holds. It then builds the dig labels for the
 * five diggable grounds. Each resource gets a category for the resources bar, a localized name,
 * genitive and description, blank sprites, and the ground type it is dug from. Cost builds
 * resource lists for other assets.
 */
using System.Collections.Generic;

namespace Host
{
    /// <summary>The game's resources (one asset per ResourceType), the registry ResourcesData and the dig labels.</summary>
    public static partial class Assets
    {
        public static ResourcesData ResourcesData;
        public static TextsAnimationSettings DigTexts;
        public static GameEvent ResourcesAddedEvent;

        static void MakeResources()
        {
            ResourcesAddedEvent = SceneKit.Asset<GameEvent>("ResourcesAddedEvent");
            ResourcesData = SceneKit.Asset<ResourcesData>("ResourcesData");
            ResourcesData.resourcesAddedEvent = ResourcesAddedEvent;
            foreach (ResourceType type in System.Enum.GetValues(typeof(ResourceType)))
            {
                // NONE and ALL get no asset and no entry in the registry.
                if (type == ResourceType.NONE || type == ResourceType.ALL)
                    continue;
                var r = SceneKit.Asset<Resource>(type.ToString());
                // As the resources bar groups them: the meals are food, what kitchens make them of (steak to wheat) ingredients.
                var category = ResourcesData.isDrinkType(type) ? Resource.ResourceCategory.Drink
                    : type >= ResourceType.TASTELESS_GLOOP && type <= ResourceType.DIVINE_MEAL || type == ResourceType.PASTRIES ? Resource.ResourceCategory.Food
                    : type >= ResourceType.STEAK && type <= ResourceType.WHEAT ? Resource.ResourceCategory.Ingridient : Resource.ResourceCategory.Standard;
                SceneKit.Set(r, ("type", type), ("category", category), ("buildingPanelSprite", SceneKit.BlankSprite));
                string title = Title(type.ToString());
                r.NameText = Loc("Resources", type.ToString(), title);
                r.NameGenitiveText = Loc("Resources", type + "Genitive", title);
                r.DescriptionText = Loc("Resources", type + "Desc", title + ".");
                r.Sprite = SceneKit.BlankSprite;
                // Only dirt, coal, metal and the two crystals get a ground type; every other
                // resource gets Empty.
                r.GroundType = type == ResourceType.DIRT ? Soil : type == ResourceType.COAL ? Coal : type == ResourceType.METAL ? Metal
                    : type == ResourceType.GREEN_CRYSTAL ? GreenCrystal : type == ResourceType.BLUE_CRYSTALS ? BlueCrystal : Empty;
                ResourcesData.resources.Add(r);
            }

            DigTexts = SceneKit.Asset<TextsAnimationSettings>("DigTexts");
            // The soil label uses the key Dirt, not Soil.
            DigTexts.SoilDigText = DigText("Dirt");
            DigTexts.MetalDigText = DigText("Metal");
            DigTexts.CoalDigText = DigText("Coal");
            DigTexts.BlueCrystalDigText = DigText("BlueCrystal");
            DigTexts.GreenCrystalDigText = DigText("GreenCrystal");
        }

        static TextsAnimationConfig DigText(string name) => new TextsAnimationConfig { localizedText = Loc("DigTexts", name, Title(name)) };

        /// <summary>A cost or amount list: Cost((ResourceType.DIRT, 10), (ResourceType.COAL, 5)).</summary>
        public static ResourcesValues Cost(params (ResourceType type, int value)[] values)
        {
            // Entries keep the given order and duplicates are not merged, so Cost((DIRT, 10),
            // (DIRT, 5)) holds two entries. Calling it with no arguments gives an empty list.
            var list = new ResourcesValues { resourceValues = new List<ResourceValue>() };
            foreach (var (type, value) in values)
                list.resourceValues.Add(new ResourceValue { type = type, value = value });
            return list;
        }
    }
}
