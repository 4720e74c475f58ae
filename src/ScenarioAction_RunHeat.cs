/*
 * Runs a random heat event in two steps. PrepareRandomEventDesc picks a preset duration and
 * strength pair, stores it in non-serialized fields, and rewrites the event text. OnEnter then
 * copies the stored values into the hell progress controller. The prepare step must run first, or
 * OnEnter writes zeros.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Action RunHeat", menuName = "Scenario/Action/RunHeat")]
public class ScenarioAction_RunHeat : ScenarioAction
{
    [NonSerialized]
    int _Time;
    [NonSerialized]
    float _Value;
    public override string GetElementDescription()
    {
        return "RunHeat";
    }
    public override bool IsCompleted()
    {
        return true;
    }
    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.hellProgressController.RandomEventsHeatTime = _Time;
        GlobalDataContainer.It.hellProgressController.RandomEventsHeatValue = _Value;
    }
    public override string PrepareRandomEventDesc(string desc, out Sprite sprite)
    {
        sprite = null;
        var RND = UnityEngine.Random.Range(0, 4);
        int t = 0;
        float v = 0;
        switch (RND)
        {
            case 0:
                t = 5;
                v = 2.0f;
                break;
            case 1:
                t = 2;
                v = 4.0f;
                break;
            case 2:
                t = 10;
                v = 1.5f;
                break;
            case 3:
                t = 2;
                v = 2.0f;
                break;
            case 4:
                t = 3;
                v = 1.5f;
                break;
        }
        _Time = t * 60;
        _Value = v;
        // For example, case 1 gives t = 2 and v = 4.0. _Time becomes 120, " 5 " becomes " 2 ", and
        // "%100" becomes " 400% ".
        return desc.Replace(" 5 ", " " + t.ToString() + " ").Replace("%100", " " + ((int)(v * 100)).ToString() + "% ");
    }
}
