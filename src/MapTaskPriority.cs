/*
 * Represents one priority marker with a value from 1 to 10. It may be linked to a MapMark, a
 * ConstructionObject, or both. init takes a pooled prefab instance and sets its sprite, sorting
 * order, alpha and position. The increase and decrease methods step the linked objects and the
 * marker's own Priority, each kept within 1 to 10 on its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.Map.Marks;

public class MapTaskPriority {
    #region Public Fields 
    /// <summary>
    /// Starts at the middle value 5 until the controller copies a real priority in.
    /// </summary>
    public int Priority = 5;
    public Sprite Sprite;
    public Transform parentHolder;
    public SpriteRenderer sr;
    public MapMark TaskMark;
    public Vector2 visualPos;
    public BaseConstruction construct;
    public ConstructionObject enteringConstruction;
    public int Subpriority;
    public TextMeshPro subpriorityLabel;
    #endregion

    #region Public Methods 
    /// <summary>
    /// The returned GameObject is not stored here; the caller must keep it so it can be returned to
    /// the pool later.
    /// </summary>
    public GameObject init(Vector2 position, Sprite sprite, int order, float opacity, Transform parentHolder, GameObject _priorityTaskPrefab) {

        var go = ObjectsPoolManager.CreatePooled(_priorityTaskPrefab, null);
        sr = go.GetComponentCached<SpriteRenderer>();

        Sprite = sprite;
        Transform t = go.transform;
        t.SetParent(parentHolder);

        sr.sortingOrder = order;
        sr.sprite = Sprite;
        sr.color = new Color(1f, 1f, 1f, opacity);
        t.position = position;

        return go;
    }

    public void increasePriority(int value = 1) {
        if(enteringConstruction != null) {
            // The step applies only if the result stays at 10 or below; it is skipped rather than
            // clamped. For example, priority 9 with value 2 stays 9. Each of the three values is
            // checked on its own, so they can drift apart.
            if(enteringConstruction.priority <= 10 - value) {
                enteringConstruction.priority += value;
            }
        }

        if(TaskMark != null) {
            if(TaskMark.priority <= 10 - value) {
                TaskMark.priority += value;
            }
        }

        if(Priority <= 10 - value) {
            Priority += value;
        }
    }

    public void decreasePriority(int value = 1) {
        if(TaskMark != null) {
            // This is the matching lower bound: with value 1, a priority of 1 stays 1.
            if(TaskMark.priority >= 1 + value) {
                TaskMark.priority -= value;
            }
        }

        if(enteringConstruction != null) {
            if(enteringConstruction.priority >= 1 + value) {
                enteringConstruction.priority -= value;
            }
        }

        if(Priority >= 1 + value) {
            Priority -= value;
        }
    }

    /// <summary>
    /// sr is only set by init, so this needs a marker that has already been created.
    /// </summary>
    public void updateSprite(Sprite s) {
        sr.sprite = s;
    }

    public void handleDestroy() {
    }

    #endregion
}
