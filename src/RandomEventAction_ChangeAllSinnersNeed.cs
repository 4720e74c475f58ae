/*
 * Random-event action that, on enter, may set the chosen need of every character to targetValue,
 * depending on the absolute and setOnlyIfNeedIsSmallerThanTarget flags.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RandomEvents/Actions/ChangeAllSinnnersNeedAction", fileName = "Change All Sinnners Need Action")]
public class RandomEventAction_ChangeAllSinnersNeed : ScenarioAction
{
    [SerializeField]
    CharacterNeedType need;

    [SerializeField]
    float targetValue;

    [SerializeField]
    [Tooltip("Absolutly sets need value, skips bbelow")]
    private bool absolute;

    [SerializeField]
    [Tooltip("Requires need to be smaller than targetted value")]
    private bool setOnlyIfNeedIsSmallerThanTarget;

    public override string GetElementDescription()
    {
        return "Changes sim needs";
    }

    public override bool IsCompleted()
    {
        return true;
    }

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(fromSave);

        foreach (Character c in GlobalDataContainer.It.charsMgr.characters)
        {
            float currNeed = c.needsControl.getNeed(need).currentNeedValue;
            // absolute overwrites the need unconditionally. Otherwise the flag picks the
            // direction: when set, only needs below the target are raised (30 becomes 50 for a
            // target of 50); when clear, only needs above it are lowered (80 becomes 50). A need
            // equal to the target is left alone.
            if (absolute || (setOnlyIfNeedIsSmallerThanTarget && (targetValue > currNeed)) || (!setOnlyIfNeedIsSmallerThanTarget && targetValue < currNeed))
            {
                c.needsControl.getNeed(need).currentNeedValue = targetValue;
            }
        }
    }
}
