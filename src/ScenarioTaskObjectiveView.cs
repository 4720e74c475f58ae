/*
 * Shows one condition as its localized text followed by its progress in brackets, ticks the toggle
 * when it is completed, and refreshes every frame.
 */
using TMPro;
using UnityEngine;

public class ScenarioTaskObjectiveView : MonoBehaviour
{
	private TextMeshProUGUI _label;

	public TextMeshProUGUI label
	{
		get
		{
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

	private ScenarioCondition _currentCondition;
	public void SetTask(ScenarioCondition condition)
	{
		_currentCondition = condition;
		// Refreshes at once; Update assumes a condition is set, so this must run before the view's
		// first active frame.
		Update();
	}

	private void Update()
	{
		label.SetText($"{_currentCondition.GetTextLocalized()} [{_currentCondition.GetProgress()}]");
		toggle.SetChecked(_currentCondition.IsCompleted());
	}
}
