/*
 * Applies the food swap of a random event when the player chose option A: 100 simple meals are
 * removed and 300 tasteless gloop is added through the resource data. Any other option leaves
 * resources untouched, and the action completes at once.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.ResearchModule;

[CreateAssetMenu (fileName = "Add ReplaceFood Action", menuName = "RandomEvents/Actions/ReplaceFood")]
public class RandomEventAction_ReplaceFood : ScenarioAction
{
    [SerializeField] private int _Time;

    public override string GetElementDescription()
    {
        return "ReplaceFood";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter( bool fromSave = false )
    {
        base.OnEnter( fromSave );

        if( GlobalDataContainer.It.RandomEventCtrl.ChoosedOption == RandomEventController.OptionChoosed.OptionA )
        {
            GlobalDataContainer.It.resourcesControl.resourceData.add( ResourceType.SIMPLE_MEAL, -100.0f );
            GlobalDataContainer.It.resourcesControl.resourceData.add( ResourceType.TASTELESS_GLOOP, 300.0f );
        }
    }
}
