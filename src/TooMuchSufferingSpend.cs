/*
 * Task asset that succeeds once enough suffering has been spent. onSufferingChanged adds each
 * negative SUFFERING change to timer and sets SUCCESS when its absolute value passes
 * tooMuchSuffering. onTaskStart subscribes that handler to resourcesEvent and zeroes timer unless
 * the task was restored from a save.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/ToDoTasks/TooMuchSufferingSpend")]
public class TooMuchSufferingSpend : BaseTaskToDo
{
    public GameEvent resourcesEvent;

    public ResourcesData resources;

    private float sufferingCount = 0f;

    public float tooMuchSuffering = 400f;

    public void onSufferingChanged(EventParams p)
    {
        ResourcesData.ResourcesAddedData p2 = (ResourcesData.ResourcesAddedData)p.goParam;
        if (p2.type == ResourceType.SUFFERING && p2.value < 0f)
        {
            timer += p2.value;

            // With the default limit of 400, spends of 250 and 160 bring timer to -410, whose
            // absolute value passes the limit.
            if (Mathf.Abs(timer) > tooMuchSuffering)
            {
                taskResult = TaskResult.SUCCESS;
            }
        }
    }

    public override void onTaskStart()
    {
        base.onTaskStart();
        sufferingCount = resources.findResource(ResourceType.SUFFERING).GetValue();

        if (!initedFromSave)
        {
            timer = 0f;
        }
        
        resourcesEvent.addInternalListener(onSufferingChanged);
    }

    public override TaskResult isTaskFinished()
    {
        return taskResult;
    }

    public override string getTaskDesc()
    {
        return null;
    }
}
