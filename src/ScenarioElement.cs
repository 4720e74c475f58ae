/*
 * Base for every scenario step, stored as an asset. The story runners call OnEnter when a step
 * starts, Update each frame, IsCompleted to decide when to move on and OnExit when leaving.
 * _isActive records that a step has been entered. After a save is loaded, OnDeserialized re-enters
 * active, unfinished steps with fromSave set. GetAllChildElements flattens a step and its
 * descendants for saving and for descriptions.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public abstract class ScenarioElement : ScriptableObject
{
	/// <summary>
	/// Set by OnEnter and never cleared here. NonSerialized keeps it out of the asset data, while
	/// the save reflection still stores it.
	/// </summary>
	[System.NonSerialized]
	protected bool _isActive = false;

	public ScenarioController scenarioController
	{
		get { return GlobalDataContainer.It.scenarioController; }
	}

	public abstract string GetElementCategory();
	public abstract string GetElementDescription();

	public virtual void OnDeserialized()
	{
		if (_isActive && !IsCompleted())
		{
			OnEnter(true);
		}
	}

	public virtual void OnEnter(bool fromSave = false)
	{
		_isActive = true;
	}

	public virtual void OnExit()
	{

	}

	public virtual void Update()
	{

	}

	public abstract bool IsCompleted();

	public bool IsActive()
	{
		return _isActive;
	}

	public virtual string GetStatus()
	{
		if (!IsActive())
		{
			return "<size=13><color=yellow>[Waiting]</color></size>";
		}

		if (!IsCompleted())
		{
			return "<size=13><color=blue><b>[Active]</b></color></size>";
		}

		return "<size=13><color=green>[Completed]</color></size>";
	}

	public virtual void Reset()
	{

	}

	/// <summary>
	/// Walks depth-first, adding this element and then its children. A sequence or task that is
	/// already in the list returns false, and that false passes up through every parent, so callers
	/// treat it as a loop. With unwrapTasks false, a task is added but its children are not.
	/// </summary>
	public bool GetAllChildElements(ref List<ScenarioElement> currentElements, bool unwrapTasks = true)
	{
		if ((this is ScenarioElementSequence || this is ScenarioTask) && currentElements.Contains(this))
		{
			return false;
		}

		currentElements.Add(this);

		if (this is ScenarioTask && !unwrapTasks)
		{
			return true;
		}

		var directChildElements = GetDirectChildElements();

		if (directChildElements == null)
		{
			return true;
		}

		foreach (var child in directChildElements)
		{
			if (child != null)
			{
				var infiniteLoop = !child.GetAllChildElements(ref currentElements, unwrapTasks);

				if (infiniteLoop)
				{
					return false;
				}
			}
		}

		return true;
	}

	protected virtual List<ScenarioElement> GetDirectChildElements()
	{
		return null;
	}

	public virtual float GetTimePassed()
	{
		return -1;
	}

	public virtual void SetTimePassedFromSaving(float time)
	{
	}

	public virtual string PrepareRandomEventDesc(string desc, out  Sprite sprite){
		sprite = null;
		return desc;
	}

	public virtual void setFromSO(out int main, out int detail, out int percentage, out string name)
	{
		main = -1;
		detail = -1;
		percentage = -1;
		name = "";
	}
}
