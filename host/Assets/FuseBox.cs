using UnityEngine;
using Role = BaseConstruction.BuildingRole;
using Task = TaskByTypeImage.TaskByType;

namespace Host
{
    /// <summary>
    /// The fuse box a scenario buries: its charging parameters (dug out and charged flags, the preview and handler
    /// prefabs, the FUSE building with the suffering calculator on its layer), the step that buries it and the task
    /// that charges it with the suffering of the buildings around it and switches it on from its card.
    /// </summary>
    public static partial class Assets
    {
        public static FuseBoxChargingParams FuseParams;
        public static SpriteConstruction FuseBox;
        static DiggableFuseBoxHandler fuseHandler;

        static void MakeFuseBox()
        {
            FuseParams = SceneKit.Asset<FuseBoxChargingParams>("FuseBoxChargingParams");
            FuseParams.FuseDiggedOutSO = SceneKit.Asset<BoolVariable>("FuseDiggedOut");
            FuseParams.FuseChargedSO = SceneKit.Asset<BoolVariable>("FuseCharged");
            var preview = StandIn.NewPrefab("FuseBoxPreview");
            preview.AddComponent<SpriteRenderer>().sprite = SceneKit.BlankSprite;
            FuseParams.FuseBoxSpritePreviewPrefab = preview;
            fuseHandler = StandIn.NewPrefab("DiggableFuseBox").AddComponent<DiggableFuseBoxHandler>();
            SceneKit.Set(fuseHandler, ("_paramsSO", FuseParams), ("_spriteOffset", new Vector2(1f, 1f)));
            FuseParams.DiggableFuseBoxHandlerPrefab = fuseHandler;

            // Placed at once when it is dug out (no cost, no builder); its layer carries what counts the suffering.
            FuseBox = Building(1100, "Fuse box", Role.FUSE, BuildingType.Type.SPECIAL, 2, 2, Cost(), Task.BUILD);
            FuseBox.canBeUsedByCharacter = FuseBox.canByUsedDirectlyByPlayer = false;
            FuseBox.lockDeconstruction = true;
            var charger = StandIn.NewPrefab("FuseBoxCharger");
            SceneKit.Set(charger.AddComponent<FuseBoxSufferingCalculator>(), ("_paramsSO", FuseParams));
            FuseBox.layers = new[] { LayerWith("FuseBox", charger) };
            FuseParams.FuseBoxConstructionBuilding = FuseBox;
        }

        /// <summary>A building's one layer: a still sprite in every state, with an extra object that is always on.</summary>
        static ConstructionLayerData LayerWith(string name, GameObject additional)
        {
            var layer = SceneKit.Asset<ConstructionLayerData>(name + "Layer");
            layer.LayerName = name;
            layer.additionalObject = additional;
            layer.states = new[]
            {
                new ConstructionLayerState
                {
                    forState = ConstructionObject.BuildingGameplayState.DEFAULT, usedSprite = SceneKit.BlankSprite, isStatic = true, additionalObjectActive = true,
                },
            };
            return layer;
        }

        /// <summary>Buries the fuse box in the rock under the cave's floor, at (47, 48) to (48, 49); it charges from 10 suffering made within 8 cells.</summary>
        static ScenarioActionSetupDiggableFuseBox BuryFuseBox(string name)
        {
            var bury = SceneKit.Asset<ScenarioActionSetupDiggableFuseBox>(name);
            bury._position = new Vector2Int(StartPos.x - 3, StartPos.y - 2);
            bury.Distance = 8f;
            bury.SufferingToChargeFuseBox = 10;
            bury._fuseBoxPrefab = fuseHandler;
            bury._fuseBoxParamsSO = FuseParams;
            return bury;
        }

        /// <summary>The task on the fuse box: charged with suffering and switched on (from its card, with a sinner near).</summary>
        static ScenarioTask FuseTask(string name)
        {
            var charge = SceneKit.Asset<ScenarioConditionChargeUpFuse>(name + "_Charge");
            charge._fuseBoxParamsSO = FuseParams;
            charge.localization = Item(name + "_ChargeGoal", "Charge the fuse box with suffering");
            var active = SceneKit.Asset<ScenarioConditionFuseActive>(name + "_Active");
            active.localization = Item(name + "_ActiveGoal", "Switch the fuse box on");
            return GoalTask(name, "Power the pumps", charge, active);
        }
    }
}
