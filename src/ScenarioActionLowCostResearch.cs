/*
 * Picks a random technology that is currently researchable for the low-cost research random event
 * and writes its localized name into the event text. The chosen node stays in _Tech, and OnEnter
 * later records its node data name on the hell progress controller, so PrepareRandomEventDesc has
 * to run first.
 */
using UnityEngine;

using ZalvaTor.HellArchitect.ResearchModule;

[CreateAssetMenu (fileName = "Action LowCostResearch", menuName = "Scenario/Action/LowCostResearch")]
public class ScenarioActionLowCostResearch : ScenarioAction
{
    [System.NonSerialized] private ResearchTechNodeObject _Tech;

    public override void OnEnter( bool fromSave = false )
    {
        GlobalDataContainer.It.hellProgressController.RandomEventResearchLowCostName = _Tech._nodeData.name;
    }

    public override string GetElementDescription()
    {
        return "ScenarioActionLowCostResearch";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override string PrepareRandomEventDesc( string desc, out Sprite sprite )
    {
        sprite = null;
        System.Collections.Generic.List<ResearchTechNodeObject> nodes = GlobalDataContainer.It.researchController.ResearchManager.NodeObjects;

        System.Collections.Generic.List<ResearchTechNodeObject> possibleNodes = new();

        if( nodes is not null )
        {
            for( int i = 0; i < nodes.Count; i++ )
            {
                if( nodes[ i ] is not null && nodes[ i ].CurrentState == ZalvaTor.HellArchitect.ResearchModule.State.RESERCHABLE )
                {
                    possibleNodes.Add( nodes[ i ] );
                }
            }
        }

        // With no researchable node, _Tech is left as an earlier call set it.
        if( possibleNodes.Count > 0 )
        {
            _Tech = possibleNodes[ Random.Range( 0, possibleNodes.Count ) ];
        }

        // The name is looked up as the node's Name plus "_name" in the "Buildings" text category,
        // then the entry for the selected language is taken; a node named X is read from key
        // "X_name".
        return desc.Replace( "[NAME OF TECHNOLOGY]", GlobalDataContainer.It.gameTexts.getByNameInCategory( _Tech.Name + "_name", "Buildings" ).languages[ GlobalDataContainer.It.mainSettings.language.selectedLanguage ] );
    }
}
