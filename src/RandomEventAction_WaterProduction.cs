/*
 * Sets the length of the water production random event. PrepareRandomEventDesc works out a length
 * in hours, writes it into the text and keeps it in minutes, and OnEnter hands that stored length
 * to the hell progress controller.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Add WaterProduction Action", menuName = "RandomEvents/Actions/WaterProduction")]
public class RandomEventAction_WaterProduction : ScenarioAction
{
    [SerializeField] private int _Time;
    [System.NonSerialized] private int _MaxTime;

    public override string GetElementDescription()
    {
        return "WaterProduction";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        GlobalDataContainer.It.hellProgressController.RandomEventsWaterProductionTime = _MaxTime;
    }

    public override string PrepareRandomEventDesc(string desc, out Sprite sprite)
    {
        sprite = null;
        int value = Random.Range( 0, 2 );
        // A _Time of 0 gives 3 hours whatever the roll. Otherwise the 0 or 1 roll gives 5 or 4
        // hours, and 4 hours stores 240.
        int hours = _Time == 0 ? 3 : value == 1 ? 4 : 5;
        _MaxTime = hours * 60;
        return desc.Replace( " 3 ", " " + hours.ToString() + " " );
    }
}
