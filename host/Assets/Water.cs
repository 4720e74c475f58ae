using RavingBots.Water2D;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The water a scenario spawns: WaterLevelSO (the level the scripts read, in HellSettings), the water's prefab (its
    /// controller with the Water 2D material scaler and the collectibles manager, starting under the map and rising),
    /// the spawn step and the step that sets how fast it flows.
    /// </summary>
    public static partial class Assets
    {
        public static WaterLevelSO WaterLevel;
        /// <summary>The water's prefab: the scenario spawns it, a loaded save makes it again (the GlobalDataContainer names it).</summary>
        public static WaterLevelController Water;

        static void MakeWater(HellSettings s)
        {
            WaterLevel = SceneKit.Asset<WaterLevelSO>("WaterLevelSO");
            s.WaterLevel = WaterLevel;
            var go = StandIn.NewPrefab("WaterLevel");
            Water = go.AddComponent<WaterLevelController>();
            // It starts just under the map's bottom row and rises half a cell a second, up to the top.
            SceneKit.Set(Water, ("_waterScaler", go.AddComponent<Water2DMaterialScaler>()), ("_collectiblesManager", go.AddComponent<WaterCollectiblesManager>()),
                ("_startingLevel", new Vector3(StartPos.x, -1f, 0f)), ("_levelRisingSpeed", 0.5f), ("_waterLevelSO", WaterLevel));
        }

        static ScenarioAction_SpawnPrefab SpawnWater(string name)
        {
            var spawn = SceneKit.Asset<ScenarioAction_SpawnPrefab>(name);
            spawn.PrefabToSpawn = Water.gameObject;
            spawn.PositionToSpawn = new Vector3(StartPos.x, -1f, 0f);
            return spawn;
        }

        static ScenarioActionSetWaterFlowSpeed WaterFlow(string name, float speed)
        {
            var flow = SceneKit.Asset<ScenarioActionSetWaterFlowSpeed>(name);
            flow._FlowSpeed = speed;
            return flow;
        }
    }
}
