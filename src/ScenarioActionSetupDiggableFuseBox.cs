/*
 * On entry, writes the position, distance and suffering-to-charge values into a shared
 * charging-parameters asset. It then instantiates the fuse box prefab and initializes that
 * instance at the same grid position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Spawn Diggable Fuse Box ", menuName = "Scenario/Action/Spawn Diggable Fuse Box")]
public class ScenarioActionSetupDiggableFuseBox : ScenarioAction
{
    public Vector2Int _position = new Vector2Int();
    public float Distance;
    public DiggableFuseBoxHandler _fuseBoxPrefab;
    public FuseBoxChargingParams _fuseBoxParamsSO;
    public int SufferingToChargeFuseBox = 100;

    public override string GetElementDescription()
    {
        return string.Format("Will spawn into scene a prefab handling diggable fusebox case at position {0}", _position);
    }
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        // The parameters asset is filled before the prefab is instantiated, so anything reading it
        // during Initialize already sees this action's values.
        _fuseBoxParamsSO.Position = _position;
        _fuseBoxParamsSO.Distance = Distance;
        _fuseBoxParamsSO.SufferingToCharge = SufferingToChargeFuseBox;

        var instantiatedFusebox = Object.Instantiate(_fuseBoxPrefab);
        instantiatedFusebox.Initialize(_position);
        
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
