/*
 * Rolls one of three fixed fractions for a devil half-prize random event, writes its percentage
 * into the event controller and the event text, and later hands the time and the fraction to the
 * hell progress controller. PrepareRandomEventDesc must run before OnEnter, because OnEnter reads
 * the Value it rolled.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Add DevilHalfPrize Action", menuName = "RandomEvents/Actions/DevilHalfPrize")]
public class RandomEventAction_DevilHalfPrize : ScenarioAction
{
    [SerializeField] private int _Time;
    /// <summary>
    /// Rolled fraction, kept only in memory; it stays 0 until PrepareRandomEventDesc sets it.
    /// </summary>
    [System.NonSerialized] private float Value;

    public override string GetElementDescription()
    {
        return "DevilHalfPrize";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        GlobalDataContainer.It.hellProgressController.RandomEventsDevilsHalfPrizeTime = _Time;
        GlobalDataContainer.It.hellProgressController.RandomEventsDevilsHalfPrizeValue = Value;
    }

    public override string PrepareRandomEventDesc(string desc, out Sprite sprite)
    {
        sprite = null;

        float value = Random.Range( 0.0f, 1.0f );

        // The roll splits into roughly equal thirds: a roll of 0.5 falls in the second band,
        // giving 0.5 and a percentage of 50.
        if( value < 0.33f )
        {
            Value = 0.25f;
        }
        else if( value < 0.66f )
        {
            Value = 0.5f;
        }
        else
        {
            Value = 0.75f;
        }

        GlobalDataContainer.It.RandomEventCtrl.main = 15;
        GlobalDataContainer.It.RandomEventCtrl.percentage = (int)( Value * 100.0f );

        // Each "50%" becomes the bare integer, so 0.75 gives "75".
        return desc.Replace( "50%", ( (int)( Value * 100.0f ) ).ToString() );
    }
}
