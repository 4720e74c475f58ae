/*
 * Adds a fixed amount of one resource type through the resources control when entered. The
 * description shows the amount and type, and the action completes at once.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Action Add Resources", menuName = "Scenario/Action/Add Resources")]
public class ScenarioActionAddResources : ScenarioAction
{
    public ResourceType type;
    public int value;

    public override string GetElementDescription()
    {
        return "Add "+value+" of "+type+" resource";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        GlobalDataContainer.It.resourcesControl.addResource(value, type);
    }
}
