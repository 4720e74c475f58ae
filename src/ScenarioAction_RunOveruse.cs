/*
 * Runs a random overuse event in two steps that share non-serialized state. PrepareRandomEventDesc
 * picks a random qualifying user of a torture building and a random strength, then fills the event
 * text and the random event controller's fields. OnEnter then writes the strength, a fixed time of
 * 1200 and that building's construction ID into the hell progress controller, and flags the chosen
 * character as overusing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "Action RunOveruse", menuName = "Scenario/Action/RunOveruse")]
public class ScenarioAction_RunOveruse : ScenarioAction
{
    ScenarioAction united;
    [NonSerialized]
    float _Value;
    [NonSerialized]
    ConstructionObject.CharUsingConstruct _Ch;
    public override string GetElementDescription()
    {
        return "RunOveruse";
    }
    public override bool IsCompleted()
    {
        return true;
    }
    public override void OnEnter(bool fromSave = false)
    {
        // If no user qualified during preparation, _Ch is null and entering changes nothing.
        if (_Ch != null)
            if (_Ch.controller != null)
            {
                var hell = GlobalDataContainer.It.hellProgressController;
                hell.RandomEventsOveruseTime = 1200;
                hell.RandomEventsOveruseValue = _Value;
                hell.RandomEventsOveruseID = _Ch.construction.construct.constructionID;
                _Ch.controller.character.OveruseActive = true;
            }
    }

    public override string PrepareRandomEventDesc(string desc, out Sprite sprite)
    {
        List<ConstructionObject.CharUsingConstruct> cf = new List<ConstructionObject.CharUsingConstruct>();
        // Every slot up to the construct's maximum user count is scanned. Only slots in the
        // Working state with a cycle count of 5 or more qualify.
        var cob = GlobalDataContainer.It.constrMgr.getConstructionByRole(BaseConstruction.BuildingRole.TORTURE);
        if (cob != null)
        {
            for (int i = 0; i < cob.Count; i++)
                for (int j = 0; j < cob[i].construct.maxCharsUsingObject; j++)
                {
                    var user = cob[i].getUserAtSlot(j);
                    if (user.slotState == ConstructionObject.CharUsingConstruct.State.Working)
                        if (user.cyclesCount >= 5)
                            cf.Add(user);
                }
        }
        if (cf.Count > 0)
            _Ch = cf[UnityEngine.Random.Range(0, cf.Count)];
        else _Ch = null;
        sprite = null;
        var RND = UnityEngine.Random.Range(0, 3);
        // RND values 0, 1 and 2 map to 0.25, 0.50 and 0.75. The displayed percentage is (1 -
        // _Value) * 100, so 0.25 shows as 75%.
        _Value = RND == 1 ? 0.50f : RND == 0 ? 0.25f : 0.75f;
        // The text reads _Ch only when an eligible user was found.
        if (_Ch != null)
            desc = desc.Replace("[SINNER NAME]", _Ch.controller.character.charParams.charName);
        GlobalDataContainer.It.RandomEventCtrl.main = 5;
        if (_Ch != null)
            GlobalDataContainer.It.RandomEventCtrl.sinName = _Ch.controller.character.charParams.charName;
        GlobalDataContainer.It.RandomEventCtrl.percentage = (int)((1 - _Value) * 100);        
        return desc.Replace("%50", " " + ((int)((1 - _Value) * 100)).ToString() + "% ");
    }
}
