/*
 * Scenario action whose IsCompleted always returns true, with a fixed description key. Its
 * random-event description ignores the text passed in and returns "ok" with no sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "United", menuName = "RandomEvents/Actions/United")]
public class RandomEventAction_United : ScenarioAction
{
    public override string GetElementDescription()
    {
        return "United_desc";
    }
    
    [SerializeField]
    private ObjectLocalizedText[] _LocTypes;

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);
    }

    /// <summary>
    /// The incoming desc is overwritten, so callers always get "ok" back and sprite set to null.
    /// </summary>
    public override string PrepareRandomEventDesc(string desc, out Sprite sprite)
    {
        desc = "ok";
        sprite = null;
        return desc;
    }
}
