/*
 * Scenario condition over hell progress tasks. With _Or set, it needs at least one listed task's
 * ID to be recorded by the progress controller. Otherwise it needs all of them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition ProgressTasksDone", menuName = "Scenario/Condition/ProgressTasksDone")]
public class ScenarioConditionProgressTasksDone : ScenarioCondition
{
    [SerializeField] private HellProgressTask[] Tasks;
    [SerializeField] private bool _Or;

    public override bool IsCompleted()
    {
        var progressController = GlobalDataContainer.It.hellProgressController;
        {
            // With no config loaded, both loops are skipped and the condition counts as completed.
            if (progressController.Config != null)
            {
                if (_Or)
                {
                    // In Or mode an empty Tasks array returns false, while in all-of mode it falls
                    // through and returns true.
                    for (int i = 0; i < Tasks.Length; i++)
                    {
                        if (progressController.HasTask(Tasks[i].ID))
                            return true;
                    }
                    return false;
                }
               
                for (int i = 0; i < Tasks.Length; i++)
                {
                    if (!progressController.HasTask(Tasks[i].ID))
                        return false;
                }
            }
        }

        return true;
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override string GetElementDescription()
    {
        return string.Empty;
    }

    public override string GetProgress()
    {
        return string.Empty;
    }
}
