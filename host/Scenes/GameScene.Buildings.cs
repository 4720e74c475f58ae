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
        /// and the choice panel with four slots "BuildSlot0".."BuildSlot3", each with a "Build" button. The panel wakes when it
        /// first shows (after the scenario started); its slots sit beside it and wake with the scene.
        /// </summary>
        static void BuildBuildingPanel()
        {
            var bar = Panel<ConstructionCategoryUI>("BuildingCategories", hud);
            bar.constructionsBlueprints = Assets.Buildings;
            foreach (var group in Assets.Buildings.buildings)
            {
                int category = (int)group.category;
                var button = Button("Category" + category, bar.transform, group.name, () => keyBindings.handleBuildCategoryKeyBind(category));
                var state = button.gameObject.AddComponent<ButtonState>();
                state.image = button.image;
                state.onSprite = state.offSprite = BlankSprite;
                var label = button.gameObject.AddComponent<ConstructionCategoryLabel>();
                Set(label, ("labeledCat", group.category), ("buildingCategoryBuild", state));
                bar.categoryLabels.Add(label);
            }
            constrController.ui = bar;

            var choice = Ui<BuildingChoiceUI>("BuildingPanel", hud, active: false);
            var slots = Ui("BuildingSlots", hud);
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
                // The build button is the ButtonBuild's own object: "BuildSlot<i>/Build".
                var build = slot.buttonBuild;
                build.buttonBuild.gameObject.SetActive(false);
                build.name = "Build";
                build.buttonBuild = build.gameObject.AddComponent<Button>();
                build.buttonBuild.targetGraphic = build.buttonBuild.image = build.gameObject.AddComponent<Image>();
            }
            Set(choice, ("researchNotificationController", Panel<BuildingPanelResearchNotificationController>("ResearchNotifications", slots)));
            Fill(choice, 3);
            choice._UI_AnimationPlayer = null;    // set when a building's animation is played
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
