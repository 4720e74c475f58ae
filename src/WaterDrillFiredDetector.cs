/*
 * Watches the static ConstructionProduct.OnCycleEnded event for constructions built from
 * _objectToCompare. On a match it sets the shared BoolVariable to true. After 0.1 seconds it
 * deconstructs that object, removes it, and places _constructionToReplace at the same position,
 * plus an optional hole construction at an offset. The flag is reset to false on enable and
 * disable.
 */
using UnityEngine;

public class WaterDrillFiredDetector : MonoBehaviour
{
    [SerializeField] private BaseConstruction _objectToCompare;
    [SerializeField] private BaseConstruction _constructionToReplace;
    [SerializeField] private BaseConstruction _holeConstruction;
    [SerializeField] private Vector2Int _holeConstructionOffset = Vector2Int.zero;
    [SerializeField] private BoolVariable _valueToSet;

    private ConstructionObject _objectToDestroy;

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from calling a
    /// disabled detector.
    /// </summary>
    private void OnEnable()
    {
        _valueToSet.Value = false;
        ConstructionProduct.OnCycleEnded += HandleCycleEnded;
    }

    private void OnDisable()
    {
        ConstructionProduct.OnCycleEnded -= HandleCycleEnded;
        _valueToSet.Value = false;
    }

    private void HandleCycleEnded(ConstructionObject obj)
    {
        if (obj.construct == _objectToCompare)
        {
            _valueToSet.Value = true;
            _objectToDestroy = obj;
            // Invoke finds the method by its name string, so renaming SwapConstructionsInvoke
            // stops the swap. If several cycles end within 0.1 seconds, only the last matching
            // object is kept.
            Invoke("SwapConstructionsInvoke", 0.1f);
        }
    }

    [ContextMenu("SWAP")]
    private void SwapConstructionsInvoke()
    {
        // Unity's bool conversion also treats a destroyed ConstructionObject as false.
        if (!_objectToDestroy)
            return;
        Vector2 pos = _objectToDestroy.pos;
        _objectToDestroy.setUseAsOverForAll();
        _objectToDestroy.DeconstructFinishHandler();
        GlobalDataContainer.It.constrMgr.removeConstruction(_objectToDestroy);
        GlobalDataContainer.It.constrMgr.addInstantConstruction(pos, _constructionToReplace, true);
        if (_holeConstruction)
        {
            // The integer grid offset is added to the stored position. For example, pos (10, 5)
            // with offset (0, -1) places the hole at (10, 4).
            GlobalDataContainer.It.constrMgr.addInstantConstruction(pos + (Vector2)_holeConstructionOffset, _holeConstruction, true);
        }
    }
}
