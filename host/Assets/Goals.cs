using System.Collections.Generic;

namespace Host
{
    /// <summary>
    /// The main scenario's goals, one task after the other: dig out 20 dirt, build a kitchen (after researching Cooking),
    /// collect 200 suffering. When the last is done the scenario is completed.
    /// </summary>
    public static partial class Assets
    {
        static List<ScenarioElement> Goals(string scenario)
        {
            var dirt = SceneKit.Asset<ScenarioConditionCollectResources>(scenario + "_Dirt");
            dirt.resource = ResourceType.DIRT;
            dirt.value = 20;
            dirt.relative = true;
            dirt.localization = Item(scenario + "_DirtGoal", "Dig out 20 dirt");
            var kitchen = SceneKit.Asset<ScenarioConditionBuild>(scenario + "_Kitchen");
            kitchen.building = Kitchen;
            kitchen.value = 1;
            kitchen.localization = Item(scenario + "_KitchenGoal", "Build a kitchen");
            var suffering = SceneKit.Asset<ScenarioConditionCollectResources>(scenario + "_Suffering");
            suffering.resource = ResourceType.SUFFERING;
            suffering.value = 200;
            suffering.localization = Item(scenario + "_SufferingGoal", "Collect 200 suffering");
            return new List<ScenarioElement>
            {
                GoalTask(scenario + "_Task1", "The first dig", dirt), GoalTask(scenario + "_Task2", "A proper meal", kitchen),
                GoalTask(scenario + "_Task3", "Make them suffer", suffering),
            };
        }

        static ScenarioTask GoalTask(string name, string title, params ScenarioCondition[] conditions)
        {
            var task = SceneKit.Asset<ScenarioTask>(name);
            task.localization = Item(name, title);
            task.winConditions = new List<ScenarioCondition>(conditions);
            task.looseConditions = new List<ScenarioTask.ScenarioLooseCondition>();
            return task;
        }
    }
}
