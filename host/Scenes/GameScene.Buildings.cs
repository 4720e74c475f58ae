using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The buildings: ConstructionsManager with its prefabs (construction, devil, warning cloud, progress bar, upgrade
    /// effect), ConstructionsController (the building panel's logic) and the object pool the prefabs are copied through.
    /// </summary>
    public static partial class GameScene
    {
        static ConstructionsManager constrMgr;
        static ConstructionsController constrController;
        static GameObject constructionPrefab, devilPrefab, warningPrefab, progressBarPrefab, upgradeFxPrefab;

        static void BuildBuildings()
        {
            Add<ObjectsPoolManager>("ObjectsPoolManager");
            MakeBuildingPrefabs();
            constrMgr = Ctrl<ConstructionsManager>("ConstructionsManager", OrderManagers);
            constrMgr.constructionsBlueprints = Assets.Buildings;
            constrMgr.constructionCategories = Assets.BuildingCategories;
            constrMgr.constructionTypes = Assets.BuildingTypes;
            constrMgr.constructionPrefab = constructionPrefab.GetComponent<ConstructionObject>();
            constrMgr.devilPrefab = devilPrefab.GetComponent<DevilObject>();
            constrMgr.warningPrefab = warningPrefab;
            constrMgr.progressBarPrefab = progressBarPrefab;
            constrMgr.upgradeFXPrefab = upgradeFxPrefab;
            gdc.constrMgr = constrMgr;

            constrController = Ctrl<ConstructionsController>("ConstructionsController", OrderControllers);
            constrController.constrMgr = constrMgr;
            gdc.constrController = constrController;
        }

        /// <summary>
        /// The building panel: the category bar (one button per category, "Category1" basic .. "Category10" decorations)
        /// and the choice panel "BuildingPanel" with four slots "BuildSlot0".."BuildSlot3", each with a "Build" button and, on it
        /// for a building still to research, a "Research" button ("BuildSlot0/Build/Research"); the pointer on a slot's picture
        /// ("BuildSlot0/buildingImage") shows the building's description; its arrows "upImage" and "downImage" page the category. The panel
        /// and its slots wake when it first shows (after the scenario started).
        /// </summary>
        static void BuildBuildingPanel()
        {
            var bar = Panel<ConstructionCategoryUI>("BuildingCategories", hud);
            bar.constructionsBlueprints = Assets.Buildings;
            foreach (var group in Assets.Buildings.buildings)
            {
                int category = (int)group.category;
                var button = Localized(Button("Category" + category, bar.transform, group.name, () => keyBindings.handleBuildCategoryKeyBind(category)), "BuildingCategories", group.name);
                var state = button.gameObject.AddComponent<ButtonState>();
                state.image = button.image;
                state.onSprite = state.offSprite = BlankSprite;
                var label = button.gameObject.AddComponent<ConstructionCategoryLabel>();
                Set(label, ("labeledCat", group.category), ("buildingCategoryBuild", state));
                bar.categoryLabels.Add(label);
            }
            constrController.ui = bar;

            var choice = Ui<BuildingChoiceUI>("BuildingPanel", hud, active: false);
            var slots = Ui("BuildingSlots", choice.transform);
            choice.interactionController = mapInteraction;
            choice.mapActionType = constructType;
            choice.constrsManager = constrMgr;
            Sized(choice, "buildingsVisual", 4, 3);
            for (int i = 0; i < choice.buildingsVisual.Length; i++)
            {
                var slot = choice.buildingsVisual[i];
                slot.name = "BuildSlot" + i;
                slot.transform.SetParent(slots, false);
                slot.choiceUI = choice;
                slot.action = mapActionsConstruct;
                // The build and research buttons are the ButtonBuild's own objects: "BuildSlot<i>/Build", ".../Research".
                foreach (var (build, caption) in new[] { (slot.buttonBuild, "Build"), (slot.buttonResearch, "Research"), (slot.buttonResearchLocked, "ResearchLocked") })
                {
                    build.buttonBuild.gameObject.SetActive(false);
                    build.name = caption;
                    build.buttonBuild = build.gameObject.AddComponent<Button>();
                    build.buttonBuild.targetGraphic = build.buttonBuild.image = build.gameObject.AddComponent<Image>();
                    build.buttonLocalizedText = Assets.Loc("BuildingPanel", caption, caption == "Build" ? "Build" : "Research", build.buttonText);
                }
                // What a building shows lies on the slot's pages, which an empty slot hides: the first is the build button with
                // the costs, type and research buttons on it, the second holds the description (shown while hovered).
                UnityEngine.Object.Destroy(slot.page1);
                slot.page1 = slot.buttonBuild.gameObject;
                foreach (var part in new Component[] { slot.buttonResearch, slot.buttonResearchLocked, slot.buildingTypeText }.Concat(slot.values).Concat(slot.images))
                    part.transform.SetParent(slot.page1.transform, false);
                slot.buildingDesc.transform.SetParent(slot.page2.transform, false);
                // The pointer on the building's picture turns to the second page, off it back to the first.
                On(slot.buildingImage, UnityEngine.EventSystems.EventTriggerType.PointerEnter, slot.onHoverStart);
                On(slot.buildingImage, UnityEngine.EventSystems.EventTriggerType.PointerExit, slot.onHoverOver);
            }
            Set(choice, ("researchNotificationController", Panel<BuildingPanelResearchNotificationController>("ResearchNotifications", hud)));
            Fill(choice, 3);
            choice._UI_AnimationPlayer = null;    // set when a building's animation is played
            // The arrows page the category: up to the earlier buildings, down to the later ones.
            foreach (var (arrow, scroll) in new (Image, UnityEngine.Events.UnityAction)[] { (choice.upImage, choice.onScrollDown), (choice.downImage, choice.onScrollUp) })
            {
                var button = arrow.gameObject.AddComponent<Button>();
                button.targetGraphic = button.image = arrow;
                button.onClick.AddListener(scroll);
            }
            constrController.uiBuildings = choice;
            gdc.buldingsPanelOpenerController.buildingChoiceUI = choice;
        }

        /// <summary>The prefabs live for the whole run, as prefab assets do.</summary>
        static void MakeBuildingPrefabs()
        {
            if (constructionPrefab)
                return;
            constructionPrefab = StandIn.NewPrefab("Construction");
            constructionPrefab.AddComponent<ConstructionObject>().objectInfo = constructionPrefab.AddComponent<ConstructionGameObjectInfo>();
            devilPrefab = StandIn.NewPrefab("Devil");
            devilPrefab.AddComponent<DevilObject>().objectInfo = devilPrefab.AddComponent<ConstructionGameObjectInfo>();
            var type = Asset<GameObjectType>("ConstructionType");
            type.type = GameObjectType.ObjectType.OT_CONSTRUCTION;
            foreach (var p in new[] { constructionPrefab, devilPrefab })
                p.GetComponent<ConstructionGameObjectInfo>().type = type;

            warningPrefab = StandIn.NewPrefab("BuildingWarning");
            var warning = warningPrefab.AddComponent<BuildingWarningSprite>();
            warning.sr = warningPrefab.AddComponent<SpriteRenderer>();
            warning.noResources = warning.noSinners = warning.notReachable = BlankSprite;

            progressBarPrefab = StandIn.NewPrefab("ProgressBar");
            progressBarPrefab.AddComponent<SpriteRenderer>();
            var bar = Go("Bar", progressBarPrefab.transform);
            var barRenderer = bar.AddComponent<SpriteRenderer>();
            var progress = progressBarPrefab.AddComponent<SimpleProgressBar>();
            progress.barTransform = bar.transform;
            progress.r = barRenderer;

            upgradeFxPrefab = StandIn.NewPrefab("UpgradeFX");
            upgradeFxPrefab.AddComponent<ConstructionUpgradeFX>();
        }
    }
}
