/*
 * Scenario task asset that, once entered, updates and checks all of its win conditions and lose
 * conditions on each update until one outcome is reached. It then exits every condition, enters
 * the chosen result action and tells the scenario controller the task ended. The chosen action is
 * stored as an index into winAction or the lose-condition list. After conclusion, updates go only
 * to the result action, and the task counts as completed when that action finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Task", menuName = "Scenario/Task")]
public class ScenarioTask : ScenarioLocalizedElement
{
	[Serializable]
	public class ScenarioLooseCondition
	{
		public bool showCondition;
		public ScenarioCondition condition;
		public ScenarioElement action;
	}

    /// <summary>
    /// Index 0 means no action, 1 the win action, and 2 or more the lose condition at index minus
    /// 2. If two lose conditions share an action, the first one's index is stored. An action found
    /// nowhere leaves the previous index unchanged.
    /// </summary>
    ScenarioElement resultAction
    {
        get
        {
            if (resultActionId == 0) return null;
            if (resultActionId == 1) return winAction;
            return looseConditions[resultActionId - 2].action;
        }
        set
        {
            if (value == null)
            {
                resultActionId = 0;
                return;
            }
            if (value == winAction)
            {
                resultActionId = 1;
                return;
            }
            for (int i = 0; i < looseConditions.Count; i++)
            {
                if(value == looseConditions[i].action)
                {
                    resultActionId = i + 2;
                    break;
                }
            }
        }
    }
    public List<ScenarioCondition> winConditions;        
	public ScenarioElement winAction;

	public List<ScenarioLooseCondition> looseConditions;
	public ScenarioElement actionOnActivate;

	/// <summary>
	/// Not serialized with the asset; a fresh OnEnter or Reset sets these outcome fields up.
	/// </summary>
	[NonSerialized]
	int resultActionId;
	[NonSerialized]
	bool isConcluded;
	public override string GetElementCategory()
	{
		return "<b><size=16>Task</size></b>";
	}
	public override string GetElementDescription()
	{
		string resultString = "";
		for (int i =0; i< winConditions.Count; i++)
		{
			// Descriptions are joined with newlines, and a null entry shows a red placeholder
			// instead of failing.
			if (i > 0) resultString += "\n";
			if (winConditions[i]== null)
			{
				resultString += "<b><size=14><color=red>Null element</color></size></b>";
				continue;
			}
			resultString += winConditions[i].GetElementDescription();
		}		
		return resultString;
	}
	public string GetTaskHeader()
	{
		string resultString = GetTextLocalized();
		foreach (var item in looseConditions)
		{
			if (item.showCondition)
			{
				// After the localized title, the progress of each lose condition marked to show it
				// is appended in brackets.
				resultString += " [" + item.condition.GetProgress() + "]";
			}
		}		
		return resultString;
	}
	public int GetLocalizedConditionsCount()
	{
		int result = 0;
		foreach(var item in winConditions)
		{
			if (item&&item.IsLocalized())
			{
				result++;
			}
		}
		return result;
	}
	/// <summary>
	/// The index counts only non-null localized win conditions, matching
	/// GetLocalizedConditionsCount; an out-of-range index returns null.
	/// </summary>
	public ScenarioCondition GetLocalizedCondition(int index)
	{
		int result = 0;
		foreach (var item in winConditions)
		{
			if (item && item.IsLocalized())
			{
				if (result == index)
				{
					return item;
				}
				result++;
			}
		}
		return null;
	}
	public override void OnEnter(bool fromSave = false)
	{
		base.OnEnter(fromSave);
		// A fresh entry clears any earlier outcome, while a load from save leaves the outcome
		// fields untouched.
		if (!fromSave)
		{
            resultAction = null;
			isConcluded = false;
		}
		InitWinConditions(fromSave);
		InitLooseConditions(fromSave);

		// Every condition has been entered before the task is registered with the controller.
		scenarioController.StartTask(this);
	}

    public override void Reset()
    {
        resultAction = null;
        isConcluded = false;
    }
    // Loos conditions are preffered. So if any conditions are completed, we end the task.
    void UpdateResultAction()
	{
        // Updates the result action on each tick until it reports completion; with no result
        // action nothing runs.
        if (resultAction && !resultAction.IsCompleted()) { 
            resultAction.Update();                 
        }
	}
	void UpdateWinConditions()
	{
		// Starts as true, so an empty win list concludes the task as a win on the first update.
		bool conditionlsPassed = true;
		foreach(ScenarioCondition condition in winConditions)
		{
			condition.Update();
			// Every condition is still updated after one fails, since &= does not short-circuit.
			conditionlsPassed &= condition.IsCompleted();
		}

		if (conditionlsPassed)
		{
			isConcluded = true;
            resultAction = winAction;
        }
	}
	void UpdateLooseConditions()
	{
		// Runs after the win check and can overwrite its result. If several lose conditions pass
		// in one tick, the last one in the list sets the action.
		foreach (var looseCondition in looseConditions)
		{
			looseCondition.condition.Update();
			if(looseCondition.condition.IsCompleted())
			{
				isConcluded = true;
                resultAction = looseCondition.action;
			}
		}
	}

	void InitWinConditions(bool fromSave)
	{
		foreach (ScenarioCondition condition in winConditions)
		{
			condition.OnEnter(fromSave);
		}
	}

	void InitLooseConditions(bool fromSave)
	{
		foreach (var looseCondition in looseConditions)
		{
			looseCondition.condition.OnEnter(fromSave);
		}
	}
	public override void OnExit()
	{
		GlobalDataContainer.It.scenarioController.EndTask(this);
		base.OnExit();
		
	}
	public override void Update()
	{
        if (IsConcluded())
        {
            // Result action could take some time ( Tutorial slide for example)
            UpdateResultAction();
            return;
        }
        UpdateWinConditions();
		UpdateLooseConditions();

		if (IsConcluded())
		{
			// Every condition gets OnExit once the outcome is set, which for example unhooks the
			// collect condition's resource listener. The result action is then entered before the
			// controller is told the task ended.
			CancelWinConditions();
			CancelLooseConditions();
            resultAction?.OnEnter();
			scenarioController.EndTask(this);
		}
	}
	void CancelWinConditions()
	{
		foreach (ScenarioCondition condition in winConditions)
		{
			condition.OnExit();
		}
	}
	void CancelLooseConditions()
	{
		foreach (var looseCondition in looseConditions)
		{
			looseCondition.condition.OnExit();
		}
	}
	public bool IsConcluded()
	{ 
		return isConcluded;
	}
	public bool IsSucceded()
	{
		// A win is read from the stored index, so a task ended by a lose condition reports false
		// even if its win conditions also passed in that tick.
		return resultActionId == 1;
	}

	public override bool IsCompleted()
	{
        // A concluded task with no result action completes at once; otherwise it waits for that
        // action to complete.
        return IsConcluded() && (resultAction == null || resultAction.IsCompleted());
    }
   protected override List<ScenarioElement> GetDirectChildElements()
    {
        List<ScenarioElement> elements = new List<ScenarioElement>();
        // Lists all conditions and actions, nulls included, with win entries first and then each
        // lose condition followed by its action.
        elements.AddRange(winConditions);
        elements.Add(winAction);
        foreach(var cond in looseConditions)
        {
            elements.Add(cond.condition);
            elements.Add(cond.action);
        }
        return elements;        
    }
}
