/*
 * Chooses a building for the work-for-me random event from the candidates in buildings. It keeps
 * only those whose research node is developed and which have none constructed yet, and names the
 * chosen one in the event text. The choice stays in _Constr, and OnEnter records its ID on the
 * hell progress controller only when the player picked option A.
 */
using System.Collections.Generic;

using UnityEngine;

using ZalvaTor.HellArchitect.ResearchModule;

[CreateAssetMenu(fileName = "Add RunWorkForMe Action", menuName = "RandomEvents/Actions/RunWorkForMe")]
public class RandomEventAction_RunWorkForMe : ScenarioAction
{
    [System.NonSerialized] private BaseConstruction _Constr;

    public BaseConstruction[] buildings;

    public override string GetElementDescription()
    {
        return "RunWorkForMe";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        if( GlobalDataContainer.It.RandomEventCtrl.ChoosedOption == RandomEventController.OptionChoosed.OptionA )
        {
            GlobalDataContainer.It.hellProgressController.RandomEventsWorkForMeConstrID = _Constr.constructionID;
        }
    }

    public override string PrepareRandomEventDesc(string desc, out Sprite sprite)
    {
        sprite = null;

        List<BaseConstruction> possibleBuildsing = new List<BaseConstruction>();

        if( buildings != null )
        {
            for( int i = 0; i < buildings.Length; i++ )
            {
                // Each research node is matched through the construction held as the Data of its
                // first technology; nodes with no technologies are skipped.
                for( int k = 0; k < GlobalDataContainer.It.researchController.ResearchManager.NodeObjects.Count; k++ )
                {
                    ResearchTechNodeObject tech = GlobalDataContainer.It.researchController.ResearchManager.NodeObjects[k];
                    if( tech._nodeData.technologies.Count > 0 )
                    {
                        BaseConstruction constr = tech._nodeData.technologies[ 0 ].Data as BaseConstruction;

                        if( ( constr is not null ) && constr == buildings[ i ] && tech.CurrentState == ZalvaTor.HellArchitect.ResearchModule.State.DEVELOPED && GlobalDataContainer.It.constrMgr.getConstructedCount( buildings[ i ] ) == 0 )
                        {
                            // A building matched by several nodes is added once per node, which
                            // raises its chance in the roll below.
                            possibleBuildsing.Add( buildings[ i ] );
                        }
                    }
                }
            }
        }

        // With no qualifying building, _Constr is not changed, so the text uses whatever an
        // earlier call chose.
        if( possibleBuildsing.Count > 0 )
        {
            _Constr = possibleBuildsing[ Random.Range( 0, possibleBuildsing.Count ) ];
        }

        return desc.Replace( "[BUILDING NAME]", _Constr.desc.buildingName.getText() );
    }
}
