/*
 * Keeps the task list in step with the scenario's current tasks, using pooled task views. On each
 * change, views whose task is gone fade out after a delay, and views whose task came back have
 * that pending removal cancelled. New tasks get a reused or freshly cloned view at the end. The
 * header shows only while any view is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScenarioTasksController : MonoBehaviour
{
    public float taskFadeDelay = 1f;
    private ScenarioTaskView _taskPrefab;

    private Queue<ScenarioTaskView> _tasksPool = new Queue<ScenarioTaskView>();
    private List<ScenarioTaskView> _tasksActive = new List<ScenarioTaskView>();
    private Dictionary<ScenarioTaskView, Coroutine> _pendingRemovals = new Dictionary<ScenarioTaskView, Coroutine>();

    [SerializeField]
    private GameObject _Header;

    private void Awake()
    {
        _taskPrefab = GetComponentInChildren<ScenarioTaskView>(true);
        _taskPrefab.gameObject.SetActive(false);
        GlobalDataContainer.It.scenarioController.OnCurrentTasksChanged += OnCurrentTasksChanged;
        UpdateHeader();
    }

    private void OnCurrentTasksChanged(List<ScenarioTask> currentTasks)
    {
        // Each matched task is removed from this copy, leaving only tasks without a view: views
        // for A and B against tasks B and C schedule A's removal, keep B and add C.
        var tasksToAdd = new List<ScenarioTask>(currentTasks);

        foreach (var taskView in _tasksActive)
        {
            if (!tasksToAdd.Remove(taskView.task))
            {
                if (!_pendingRemovals.ContainsKey(taskView))
                    RemoveTaskViewDelayed(taskView, taskFadeDelay);
            }
            else
            {
                Coroutine pending;
                // A null entry marks a removal whose delay has already run, so there is nothing to
                // stop.
                if (_pendingRemovals.TryGetValue(taskView, out pending) && pending != null)
                {
                    StopCoroutine(pending);
                    _pendingRemovals.Remove(taskView);
                }
            }
        }

        foreach (var newTask in tasksToAdd)
        {
            var taskView = GetOrCreateTaskView();
            taskView.SetTask(newTask);
        }
		UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(this.GetComponent<RectTransform>());

		UpdateHeader();
	}
    
    private void UpdateHeader()
    {
        _Header.SetActive( _tasksActive != null && _tasksActive.Count > 0);
    }

    private ScenarioTaskView GetOrCreateTaskView()
    {
        ScenarioTaskView view;
        if (_tasksPool.Count > 0)
        {
            view = _tasksPool.Dequeue();
        }
        else
        {
            view = GameObject.Instantiate(_taskPrefab, _taskPrefab.transform.parent);
        }

        // New views are moved to the end of the list.
        view.transform.SetAsLastSibling();
        _tasksActive.Add(view);
        return view;
    }

    private void RemoveTaskViewDelayed(ScenarioTaskView taskView, float time)
    {
        _pendingRemovals[taskView] = StartCoroutine(RemoveTaskViewDelayed_Coroutine(taskView, time));
    }

    private IEnumerator RemoveTaskViewDelayed_Coroutine(ScenarioTaskView taskView, float time)
    {
        yield return new WaitForSeconds(time);
        // Nulling the entry keeps the key, so a view that is mid-fade is not scheduled again.
        _pendingRemovals[taskView] = null;
        RemoveTaskView(taskView);
    }

    private void RemoveTaskView(ScenarioTaskView taskView)
    {
        taskView.SetActive(false, () =>
        {
            // The bookkeeping waits for the fade to finish, so the header stays until the last
            // view is gone.
            _tasksActive.Remove(taskView);
            _pendingRemovals.Remove(taskView);
            _tasksPool.Enqueue(taskView);
            UpdateHeader();
        });
    }
    
}
