/*
 * Forces every construction of the devil building type to finish at once. The construction manager
 * returns them by type, and each one is cast to DevilObject and told to finish. A null list means
 * nothing happens, and the action completes at once.
 */
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(fileName = "Action Disable Active Devils", menuName = "Scenario/Action/Disable Active Devils")]
public class ScenarioActionDisableActiveDevils : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "Disable Active Devils";
    }

    public override void OnEnter( bool fromSave = false )
    {
        base.OnEnter( fromSave );

        List<ConstructionObject> constrs = GlobalDataContainer.It.constrMgr.getConstructionByType( BuildingType.Type.DEVIL );
        if( constrs != null )
        {
            for( int i = 0; i < constrs.Count; i++ )
            {
                DevilObject obj = ( DevilObject )constrs[ i ];
                obj.ForceFinish();
            }
        }
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
