/*
 * Random-event action that turns the lights off for a time chosen when its description is
 * prepared. PrepareRandomEventDesc sets _MaxTime and the shared RandomEventCtrl fields. OnEnter
 * then hands _MaxTime to the progress controller, sets every light type, and refreshes the sims'
 * light status.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RandomEvents/Actions/BreakLights", fileName = "Add BreakLights Action")]
public class RandomEventAction_BreakLights : ScenarioAction
{
    [SerializeField]
    int _Time = 0;
    [System.NonSerialized]
    int _MaxTime;
    public override string GetElementDescription()
    {
        return "BreakLights";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
     
        GlobalDataContainer.It.hellProgressController.RandomEventsOffLightsTime = _MaxTime;
        GlobalDataContainer.It.LightsManager.SetLightsTo(1f, 0f, 0f,LightTypes.Every,0f);
        GlobalDataContainer.It.SimLightsManager.AddLightsToSims(); // reload sim lights status according to above expression
    }

    public override string PrepareRandomEventDesc(string desc, out Sprite sprite)
    {
        sprite = null;
        int i = UnityEngine.Random.Range(0, 2);
        // With _Time at 0, whichTime is always 3 and _MaxTime is 180. Otherwise i picks 4 or 5, so
        // _MaxTime becomes 240 or 300.
        int whichTime = (_Time == 0 ? 3 : (i == 1 ? 4 : 5));
        _MaxTime = whichTime * 60;

        GlobalDataContainer.It.RandomEventCtrl.main = 1;
        GlobalDataContainer.It.RandomEventCtrl.percentage = whichTime;

        return desc.Replace(" 3 ", " " + whichTime.ToString() + " ");
    }
}
