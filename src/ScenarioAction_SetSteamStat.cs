/*
 * On entry, changes an integer stat, named by its API name, by a signed amount through the
 * achievement handler, then calls SaveDataToSteam. It completes immediately.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="ScenarioAction_SetSteamStat", menuName = "Scenario/Action/ScenarioAction_SetSteamStat")]
public class ScenarioAction_SetSteamStat : ScenarioAction
{
    [Tooltip("Get it from steamworks if you don't know API name.")]
    [SerializeField]
    private string _apiStatName=string.Empty;

    [Tooltip("Pass negative numbers to decrease the stat.")]
    [SerializeField]
    private int _amountToChange= 0;

    public override string GetElementDescription()
    {
        return string.Format("Will change steam stat " +_apiStatName + " by amount of ");
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
        GlobalDataContainer.It.SteamAchievmentHandler.SetIntStat(_apiStatName, _amountToChange, true);
        // The save call comes right after the change, so each entry both updates the stat and
        // saves it.
        GlobalDataContainer.It.SteamAchievmentHandler.SaveDataToSteam();
    }

    public override bool IsCompleted()
    {
        return true;
    }
}
