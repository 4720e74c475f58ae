/*
 * Runs the overlay that lets the player view and change task priorities on the map. taskPriority
 * always holds every entry, while taskGameObjects holds their pooled markers only while the
 * overlay is on. removeTask relies on the two lists staying in the same index order.
 * switchPriorityView flips on, then builds markers for the entries or returns them to the pool.
 * While on and not paused, Update keeps the camera zoom current. Left or right clicks raise or
 * lower the priority of the marker under the cursor and swap its sprite from sprites.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.Map.Marks;
public class MapTaskPriorityController : BaseComponentCacheBehaviour {
    #region Public Fields 
    public GameObject priorityTipWindow;
    public Image coverImage;
    private GameObject _coverImageGameObject;
    public Button switchButton;
    private GameObject _switchButtonGameObject;
    public GameObject pausePanel;
    public ObjectLocalizedText priorityHeader;
    public ObjectLocalizedText priorityText;
    public ObjectLocalizedText buttonText;
    /// <summary>
    /// Same index order as taskGameObjects while markers exist, so entry i owns marker i.
    /// </summary>
    public List<MapTaskPriority> taskPriority = new List<MapTaskPriority>();
    public List<GameObject> taskGameObjects = new List<GameObject>();
    /// <summary>
    /// Indexed by priority minus 1, so it needs an entry for each priority from 1 to 10.
    /// </summary>
    public List<Sprite> sprites = new List<Sprite>();
    public int order = 10000;
    public float opacity = 0.4f;
    public SimpleCamera2D simpleCamera2D;
    public bool on = false;

    [SerializeField]
    private GameObject _priorityTaskPrefab;
    #endregion

    #region Unity lifecycle 
    /// <summary>
    /// Shows the cover image to match the starting on state. It also registers the localized texts
    /// for language changes and adds the key binding hint to the button text before refreshing it.
    /// </summary>
    void Start() {
        _coverImageGameObject = coverImage.gameObject;
        _coverImageGameObject.SetActive(on);
        bool showTutorial = GlobalDataContainer.It.mainSettings.showTutorial;

        priorityHeader.registerEventStandalone(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts);
        priorityText.registerEventStandalone(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts);

        buttonText.registerEventStandalone();

        updateButtonShortcut();

        buttonText.updateTextInContainerWrapper();
    }

    private void updateButtonShortcut() {
        KeyBindingController.appendKeybindHint(buttonText, GlobalDataContainer.It.inputSystem.Input.Keybindings.SwitchPrioritiesVisibility);
    }

    #endregion

    #region Methods 
    /// <summary>
    /// Wipes tasks from priority list.
    /// </summary>
    public void clearTasks() {
        taskPriority.Clear();
        taskGameObjects.Clear();
    }

    /// <summary>
    /// The mark's priority also picks the sprite, and the marker sits at the tile centre: a mark at
    /// (3, 7) gives (3.5, 7.5). The marker object is only made when the overlay is on; otherwise
    /// handleSwitchOn creates it later.
    /// </summary>
    public MapTaskPriority addTask(MapMark mark) {
        MapTaskPriority mtp = new MapTaskPriority();
        int taskIndex = mark.priority;
        mtp.TaskMark = mark;
        mtp.Priority = mark.priority;
        mtp.Subpriority = mark.assignedCommand == null ? 0 : mark.assignedCommand.getSubpriority();
        taskPriority.Add(mtp);
        Vector2 visualPos = new Vector2(mark.pos.x + 0.5f, mark.pos.y + 0.5f);
        if(on) {
            GameObject currentGameObject = mtp.init(visualPos, sprites[taskIndex - 1], order, opacity, gameObjectCached.transform, _priorityTaskPrefab);
            taskGameObjects.Add((GameObject)currentGameObject);
        }
        mtp.visualPos = visualPos;
        return mtp;
    }
    /// <summary>
    /// Same as the other overload, but places the marker at the given position without the
    /// half-tile shift.
    /// </summary>
    public MapTaskPriority addTask(MapMark mark, Vector2 pos) {
        MapTaskPriority mtp = new MapTaskPriority();
        int taskIndex = mark.priority;
        mtp.TaskMark = mark;
        mtp.Priority = mark.priority;
        mtp.Subpriority = mark.assignedCommand == null ? 0 : mark.assignedCommand.getSubpriority();
        taskPriority.Add(mtp);
        if(on) {
            GameObject currentGameObject = mtp.init(pos, sprites[taskIndex - 1], order, opacity, gameObjectCached.transform, _priorityTaskPrefab);
            taskGameObjects.Add((GameObject)currentGameObject);
        }
        mtp.visualPos = pos;
        return mtp;
    }

    public MapTaskPriority addBuildingPriorityTask(MapMark mark, BaseConstruction construct) {
        // A building's marker is placed at the mark position plus the building's centre point.
        MapTaskPriority mtp = addTask(mark, mark.pos + construct.centerPoint);
        mtp.construct = construct;
        return mtp;
    }

    /// <summary>
    /// Skips any building whose marker position is already used by an entry and returns null, so
    /// callers must handle null. Setting enteringConstruction lets priority clicks reach the
    /// construction and lets handleSwitchOn rebuild this marker.
    /// </summary>
    public MapTaskPriority addBuildingTask(ConstructionObject constr) {
        Vector2 visualPos = constr.pos + constr.construct.centerPoint;
        var founded = taskPriority.Find(x => x.visualPos == visualPos);
        if(founded != null) {
            return null;
        }

        MapTaskPriority mtp = new MapTaskPriority();
        mtp.visualPos = visualPos;
        mtp.enteringConstruction = constr;
        mtp.construct = constr.construct;
        int taskIndex = constr.priority;
        mtp.Priority = taskIndex;
        taskPriority.Add(mtp);
        if(on) {
            GameObject currentGameObject = mtp.init(visualPos, sprites[taskIndex - 1], order, opacity, gameObjectCached.transform, _priorityTaskPrefab);
            taskGameObjects.Add((GameObject)currentGameObject);
        }
        return mtp;
    }

    /// <summary>
    /// Out-of-range indices are ignored. The entry is removed first, and its marker is removed only
    /// if the marker list is long enough to have one at that index.
    /// </summary>
    public void removeTask(int index) {
        if(index >= taskPriority.Count || index < 0)
            return;

        taskPriority[index].handleDestroy();
        taskPriority.RemoveAt(index);
        if(taskGameObjects.Count - 1 < index)
            return; // cause non preworking tasks are real, but cant get gameobject of it, UNTIL game is running and they are active, as out script fir this qui8te...
        ObjectsPoolManager.DestroyPooled(taskGameObjects[index], true);
        taskGameObjects.RemoveAt(index);
    }

    public void removeTask(MapMark mark) {
        // Removes only the first entry linked to this mark; if none is found, nothing happens.
        int indexToRemove = taskPriority.FindIndex(x => x.TaskMark == mark);
        if(indexToRemove >= 0) {
            removeTask(indexToRemove);
            return;
        }

    }

    public void removeTask(ConstructionObject constr) {
        int indexToRemove = taskPriority.FindIndex(x => x.enteringConstruction == constr);
        if(indexToRemove >= 0) {
            removeTask(indexToRemove);
            return;
        }
    }

    /// <summary>
    /// Finds a priority task in given position.
    /// </summary>
    /// <param name="pos">Position to find.</param>
    /// <returns>Reference to a founded task.<br/>Null if not founded.</returns>
    private MapTaskPriority findPriorityObj(Vector2 pos) {
        // Tests a 1 by 1 box centred on each entry's position, in list order, so the first match
        // wins where boxes overlap. For example, an entry at (3.5, 7.5) covers x from 3 to 4 and y
        // from 7 to 8.
        Rect BoundingBox = new Rect();
        BoundingBox.width = 1f;
        BoundingBox.height = 1f;
        foreach(MapTaskPriority mtp in taskPriority) {
            BoundingBox.position = new Vector2(mtp.visualPos.x - BoundingBox.width / 2f, mtp.visualPos.y - BoundingBox.height / 2f);
            if(BoundingBox.Contains(pos)) {
                return mtp;
            }
        }
        return null;
    }

    /// <summary>
    /// Does nothing while the overlay is off or the pause panel is shown.
    /// </summary>
    private void Update() {
        if(!on)
            return;

        if(pausePanel.activeSelf) {
            return;
        }
        updateCameraZoom();

        if(Input.GetMouseButtonDown(0)) {
            MapTaskPriority priorityObj = GetPriorityObjUnderCursor();
            if(priorityObj != null) {
                // The priority is raised first, then the sprite is read at the new Priority minus
                // 1. A null slot leaves the old sprite in place.
                priorityObj.increasePriority(1);
                if(sprites[priorityObj.Priority - 1] != null) {
                    priorityObj.updateSprite(sprites[priorityObj.Priority - 1]);
                }
            }
        } else if(Input.GetMouseButtonDown(1)) {
            MapTaskPriority priorityObj = GetPriorityObjUnderCursor();
            if(priorityObj != null) {
                priorityObj.decreasePriority(1);
                if(sprites[priorityObj.Priority - 1] != null) {
                    priorityObj.updateSprite(sprites[priorityObj.Priority - 1]);
                }
            }
        }
    }

    public MapTaskPriority GetPriorityObjUnderCursor() {
        // Converts the screen pointer position to world space so it can be compared with the
        // marker positions.
        Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(InputController.PointerPos);
        return findPriorityObj(mousePos);
    }

    private void updateCameraZoom() {
        simpleCamera2D.updateZoom(simpleCamera2D.cameraSpeedOnEvent);
    }

    /// <summary>
    /// Switches Map Task Priority OFF.
    /// </summary>
    private void handleSwitchOff() {
        // Returns every marker to the pool but keeps taskPriority, so handleSwitchOn can rebuild
        // the markers later.
        priorityTipWindow.SetActive(false);
        for(int i = 0; i < taskGameObjects.Count; i++) {
            ObjectsPoolManager.DestroyPooled(taskGameObjects[i], true);
        }
        taskGameObjects.Clear();
    }

    /// <summary>
    /// Switches Map Task Priority ON.
    /// </summary>
    private void handleSwitchOn() {
        priorityTipWindow.SetActive(true);
        // Builds markers in taskPriority order to keep both lists aligned, using each entry's
        // stored position and Priority. Entries with neither a TaskMark nor an
        // enteringConstruction get no marker.
        for(int i = 0; i < taskPriority.Count; i++) {
            MapTaskPriority constr = taskPriority[i];
            if(constr.TaskMark != null) {
                int taskIndex = taskPriority[i].Priority;
                GameObject gObj = constr.init(
                    new Vector2(constr.visualPos.x, constr.visualPos.y), sprites[taskIndex - 1], order, opacity, gameObjectCached.transform, _priorityTaskPrefab);
                taskGameObjects.Add(gObj);
            } else if(constr.enteringConstruction) {
                int taskIndex = taskPriority[i].Priority;
                GameObject gObj = constr.init(
                    new Vector2(constr.visualPos.x, constr.visualPos.y), sprites[taskIndex - 1], order, opacity, gameObjectCached.transform, _priorityTaskPrefab);
                taskGameObjects.Add(gObj);
            }
        }
    }

    /// <summary>
    /// Switchess Map Task Priority visibility and colliders.
    /// </summary>
    public void switchPriorityView() {
        // Flips the state first, so the handlers see the new value, then makes the cover image
        // match it.
        on = !on;
        if(on)
            handleSwitchOn();
        else
            handleSwitchOff();

        _coverImageGameObject.SetActive(on);
    }
    #endregion
}
