/*
 * Picks one of four execution methods for a double-execution random event, stores the pick for the
 * hell progress controller and names the method in the event text. OnEnter then sets how long the
 * effect lasts from the serialized time.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Add ExecutionDouble Action", menuName = "RandomEvents/Actions/ExecutionDoubleAction")]
public class RandomEventAction_ExecutionDouble : ScenarioAction
{
    [SerializeField] private ObjectLocalizedText[] _LocTypes;
    [SerializeField] private int time;

    public override string GetElementDescription()
    {
        return "ExecutionDouble";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter( bool fromSave = false )
    {
        base.OnEnter( fromSave );

        GlobalDataContainer.It.hellProgressController.RandomEventsExecutionDoubleTime = time;
    }

    public override string PrepareRandomEventDesc( string desc, out Sprite sprite )
    {
        sprite = null;

        // Integer Random.Range excludes the upper bound, so type is 1 to 4. _LocTypes therefore
        // needs at least four entries, read at type - 1, and detail becomes 17 to 20.
        int type = Random.Range( 1, 5 );

        GlobalDataContainer.It.hellProgressController.RandomEventsExecutionDoubleType = type;

        ObjectLocalizedText locType = _LocTypes[ type - 1 ];

        GlobalDataContainer.It.RandomEventCtrl.main = 3;
        GlobalDataContainer.It.RandomEventCtrl.detail = 16 + type;

        return desc.Replace( "[METHOD NAME]", locType.getText() );
    }
}
