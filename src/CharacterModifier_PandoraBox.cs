/*
 * Timed effect that runs staged global penalties off the container timer. Once the timer reaches
 * timeOffsetForAction, every character's needs drop by charsNeedsLoss. At twice that offset, all
 * resources drop by resourceLoss as a percentage, and at three times it only advances to its final
 * stage. Removal is requested once the timer reaches activeTime, and the description shows the
 * time left in minutes and seconds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_PandoraBox")]
public class CharacterModifier_PandoraBox : CharacterModifier
{
    public ObjectLocalizedText timeLeftText;
    [Header("Pandora Box")]
    public string beforeTimeLeft = "<br><color =#6e2f00>";

    [Tooltip("Active time in seconds")]
    public float activeTime = 100;

    [Header("Parameters")]
    public float timeOffsetForAction;
    public float charsNeedsLoss; //0=0% 1=100%
    [Tooltip("0 = 0% 1=100%")]
    public float resourceLoss;
    [Tooltip("0 = 0% 1=100%")]
    public float charsForLimbo;
    /// <summary>
    /// This stage counter lives on the modifier object rather than the container and is reset to 0
    /// on every enable.
    /// </summary>
    private int state; //0-for chars needs loss,1 - resource loss, 2 -limbo       

    public override void initLocalization()
    {
        base.initLocalization();
        timeLeftText.updateText();
    }

    public override string getDesc(CharacterStateController ch = null, CharacterModifiers.CharacterModifierContainer c = null)
    {
        return base.getDesc() + GlobalDataContainer.It.localizationHandler.timeLeft.getText() + secondsToMinutes((int)(activeTime - c.timer));
    }

    string secondsToMinutes(int time)
    {
        int sec;
        int min;
        sec = time % 60;
        min = (time - sec) / 60;
        return min.ToString() + " min " + sec + " s";
    }

    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        state = 0;
        base.onModifierEnable(ch, c);
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);

        c.timer += delta;
        // The else-if chain runs at most one stage per update, so a long delta that crosses two
        // thresholds spreads them over consecutive updates. With an offset of 20, needs drop at 20
        // s, resources at 40 s, and the final stage comes at 60 s.
        if (c.timer >= timeOffsetForAction && state == 0)
        {
            GlobalDataContainer.It.charsMgr.decreaseAllSimsNeeds(charsNeedsLoss);
            state = 1;
        }
        else if (c.timer >= timeOffsetForAction * 2 && state == 1)
        {
            GlobalDataContainer.It.resourcesControl.resourceData.decreaseAllResourcesByPercentage(resourceLoss);
            state = 2;
        }
        else if (c.timer >= timeOffsetForAction * 3 && state == 2)
        {
            state = 3;
        }
    }

    /// <summary>
    /// Stages whose threshold lies at or beyond activeTime may not run before removal.
    /// </summary>
    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        if (c.timer >= activeTime)
        {
            return true;
        }

        return false;
    }
}
