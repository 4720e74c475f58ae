/*
 * Shows a task's header, and a toggle checked once the task has succeeded, refreshing both every
 * frame after a task is set.
 */
using TMPro;
using UnityEngine;

public class ScenarioTaskCategoryView : MonoBehaviour
{
    private TextMeshProUGUI _label;
    
    public TextMeshProUGUI label
    {
        get
        {
            // The label and toggle are looked up among the children on first use and then cached.
            if (_label == null)
            {
                _label = GetComponentInChildren<TextMeshProUGUI>();
            }

            return _label;
        }
    }

    private SwitchSpriteToggle _toggle;
    public SwitchSpriteToggle toggle
    {
        get
        {
            if (_toggle == null)
            {
                _toggle = GetComponentInChildren<SwitchSpriteToggle>();
            }

            return _toggle;
        }
    }

    private ScenarioTask _task;
    public void SetTask(ScenarioTask task)
    {
        _task = task;
        Update();
    }

    private void Update()
    {
        // Nothing is drawn until SetTask supplies a task.
        if (_task)
        {
            label.SetText(_task.GetTaskHeader());
            toggle.SetChecked(_task.IsSucceded());
        }
    }
}
