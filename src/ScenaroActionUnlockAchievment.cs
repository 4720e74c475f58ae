/*
 * On entry, unlocks one achievement by its API name through the achievement handler, skipping the
 * call when no handler is available. It completes at once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Action Unlock Achievment", menuName = "Scenario/Action/Action Unlock Achievment")]
public class ScenaroActionUnlockAchievment : ScenarioAction
{
    [Tooltip("API Name from Steamworks achievements")]
    [SerializeField]
    private string _apiAchivmentName = string.Empty;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        if(GlobalDataContainer.It.SteamAchievmentHandler)
        {
            GlobalDataContainer.It.SteamAchievmentHandler.SetAchievment(_apiAchivmentName);
        }
    }

    public override string GetElementDescription()
    {
        // Whitespace-only names count as missing too, so a value of "  " shows the prompt.
        if(string.IsNullOrWhiteSpace(_apiAchivmentName))
        {
            return string.Format("Please type in API name of achievment");
        }

        return string.Format("Will unlock achievment with API name of \n" 
            + _apiAchivmentName + " upon entering this action.");
    }

    public override bool IsCompleted()
    {
        return true;
    }

}
