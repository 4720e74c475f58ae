/*
 * Persists and restores the state of the diggable fuse box held in a shared params asset. Awake
 * clears the charged and dug-out flags, so each load of the scene starts from an undug box. Save
 * records which of two stages is active, checking the handler flag before the building flag. Load
 * copies the stored values back and, for the handler stage, spawns a fresh handler at the saved
 * cell.
 */
using UnityEngine;

public class DiggableFuseBoxSaver : MonoBehaviour
{
    [SerializeField]
    private FuseBoxChargingParams _fuseBoxParamsSO;

    void Awake()
    {
        _fuseBoxParamsSO.FuseChargedSO.Value = false;
        _fuseBoxParamsSO.FuseDiggedOutSO.Value = false;
    }


    public DiggableFuseBoxInfo Save()
    {
        DiggableFuseBoxInfo info = new DiggableFuseBoxInfo();

        info.Position = _fuseBoxParamsSO.Position.ToSerializable();
        info.Distance = _fuseBoxParamsSO.Distance;
        info.SufferingToCharge = _fuseBoxParamsSO.SufferingToCharge;

        // While the handler exists, gathered suffering is stored as zero and the building flag is
        // left unset. Returning here means a save never marks both stages.
        if (_fuseBoxParamsSO.HasHandlerInstance)
        {
            info.CurrentSufferingGathered = 0;
            info.HasHandlerSpawned = true;

            return info;
        }
        if (_fuseBoxParamsSO.HasFuseBoxInstance)
        {
            info.HasBuildingSpawned = true;

            info.Position = _fuseBoxParamsSO.Position.ToSerializable();
            info.Distance = _fuseBoxParamsSO.Distance;
            info.SufferingToCharge = _fuseBoxParamsSO.SufferingToCharge;
            info.CurrentSufferingGathered = _fuseBoxParamsSO.CurrentSufferingGathered;

            return info;
        }

        // When neither instance exists, only the common position, distance and charge fields are
        // filled and both spawn flags keep their default values.
        return info;
    }

    public void Load(DiggableFuseBoxInfo info)
    {
        if (info.HasHandlerSpawned)
        {
            _fuseBoxParamsSO.Position = info.Position.ToVector2();
            _fuseBoxParamsSO.Distance = info.Distance;
            _fuseBoxParamsSO.SufferingToCharge = info.SufferingToCharge;
            _fuseBoxParamsSO.CurrentSufferingGathered = info.CurrentSufferingGathered;

            var fuseBoxHandler = Instantiate(_fuseBoxParamsSO.DiggableFuseBoxHandlerPrefab);
            // The saved float position is truncated to a whole cell, so (4.0, 7.0) becomes (4, 7).
            // Initialize then resets the dug-out flag and raises the handler flag again.
            fuseBoxHandler.Initialize(new Vector2Int((int)_fuseBoxParamsSO.Position.x, (int)(_fuseBoxParamsSO.Position.y)));
        }
        // This branch only restores values and spawns nothing.
        if (info.HasBuildingSpawned)
        {
            _fuseBoxParamsSO.Position = info.Position.ToVector2();
            _fuseBoxParamsSO.Distance = info.Distance;
            _fuseBoxParamsSO.SufferingToCharge = info.SufferingToCharge;
            _fuseBoxParamsSO.CurrentSufferingGathered = info.CurrentSufferingGathered;
        }
    }
}
