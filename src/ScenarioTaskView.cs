/*
 * Renders one task as a category header plus one objective row per localized condition. Rows are
 * clones of a hidden template child and are reused. SetTask resizes the row set, fills each row,
 * animates the element in and rebuilds the layout so sizes are correct in the same frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioTaskView : MonoBehaviour
{
	public ScenarioTask task { get; private set; }

	private ScenarioTaskObjectiveView _taskObjectivePrefab;
	
	private List<ScenarioTaskObjectiveView> _taskObjectiveViews = new List<ScenarioTaskObjectiveView>();

	public ScenarioTaskObjectiveView taskObjectivePrefab
	{
		get
		{
			if (_taskObjectivePrefab == null)
			{
				// The template is found even when inactive and is kept hidden; it is only cloned,
				// never filled.
				_taskObjectivePrefab = GetComponentInChildren<ScenarioTaskObjectiveView>(true);
				_taskObjectivePrefab.gameObject.SetActive(false);
			}

			return _taskObjectivePrefab;
		}
	}


	private ScenarioTaskCategoryView _category;

	public ScenarioTaskCategoryView category
	{
		get
		{
			if (_category == null)
			{
				_category = GetComponentInChildren<ScenarioTaskCategoryView>();
			}

			return _category;
		}
	}


    private AnimatedLayoutElement _animatedLayoutElement;

	public AnimatedLayoutElement animatedLayoutElement
	{
		get
		{
            if(_animatedLayoutElement == null)
            {
                _animatedLayoutElement = GetComponent<AnimatedLayoutElement>();
			}

			return _animatedLayoutElement;
		}
	}

	public void SetTask(ScenarioTask taskConfig)
	{
		task = taskConfig;
		int conditionsCount = taskConfig.GetLocalizedConditionsCount();
		SetTasksCount(conditionsCount);

		category.SetTask(taskConfig);

		for (int i = 0; i < conditionsCount; i++)
		{
            _taskObjectiveViews[i].SetTask(taskConfig.GetLocalizedCondition(i));
		} 

		animatedLayoutElement.SetActive(true, null);

		RectTransform rt = GetComponent<RectTransform>();
		// The view is rebuilt before its parent, since the parent's layout depends on this view's
		// new size.
		if(rt)LayoutRebuilder.ForceRebuildLayoutImmediate(rt);

		RectTransform rtp = transform.parent.GetComponent<RectTransform>();
		if(rtp)LayoutRebuilder.ForceRebuildLayoutImmediate(rtp);
	}
	
	
	private void SetTasksCount(int count)
	{
		taskObjectivePrefab.gameObject.SetActive(false);
		int index = 0;
		for (; index < _taskObjectiveViews.Count; index++)
		{
			// Existing rows are reused: with three rows and count 5, all three stay on and two
			// clones are added; with count 2, row 2 is hidden but kept.
			_taskObjectiveViews[index].gameObject.SetActive(index < count);
		}
		for (; index < count; index++)
		{
			// Clones go beside the template under the same parent.
			var objectiveView = GameObject.Instantiate(taskObjectivePrefab, taskObjectivePrefab.transform.parent);
			objectiveView.gameObject.SetActive(true);
			_taskObjectiveViews.Add(objectiveView);
		}
	}

	public void SetActive(bool newIsActive, System.Action callback = null)
	{
		animatedLayoutElement.SetActive(newIsActive, callback);
	}
}
