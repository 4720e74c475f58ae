/*
 * Random-event action that, on enter, adds howManyToAdd units of one resource type drawn uniformly
 * from the resources list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "RandomEvents/Actions/AddRandomResourceAction", fileName = "Add Random Resource Action")]
public class RandomEventAction_AddRandomResource : ScenarioAction
{
    [SerializeField]
    List<ResourceType> resources = new List<ResourceType>();

    [SerializeField]
    int howManyToAdd;

    public override string GetElementDescription()
    {
        return "Gives random resource";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        // The int form of Random.Range excludes its maximum, so each list entry has equal odds. An
        // empty list gives 0, and the indexing that follows then fails.
        int resId = UnityEngine.Random.Range(0, resources.Count);

        GlobalDataContainer.It.resourcesControl.addResource(howManyToAdd, resources[resId]);
    }
}
