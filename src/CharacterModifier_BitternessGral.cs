/*
 * A timed modifier that blocks every action of its character while active. Enabling it sets
 * ActionBlockedAll, each update adds delta to the container's timer, and it is removed once the
 * timer reaches activeTime, when disabling clears the flag. Its description adds the remaining
 * time.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_BitternessGral")]
public class CharacterModifier_BitternessGral : CharacterModifier
{
    [Header("BitternessGral")]
    [TooltipAttribute("Active time in seconds")]
    public float activeTime = 100;
    public string beforeTimeLeft = "<br><color =#6e2f00>";
    public ObjectLocalizedText timeLeftText;

    public override void initLocalization()
    {
        base.initLocalization();
        timeLeftText.updateText();
    }

    public override string getDesc(CharacterStateController ch = null, CharacterModifiers.CharacterModifierContainer c = null)
    {
        // c must not be null, because c.timer is read. For example, with activeTime 100 and a
        // timer of 30.6, the cast gives 69, shown as "1 min 9 s".
        return base.getDesc()+ GlobalDataContainer.It.localizationHandler.timeLeft.getText() + secondsToMinutes((int)(activeTime - c.timer));
    }
    /// <summary>
    /// Splits whole seconds into minutes and seconds. A negative time gives negative parts, for
    /// example -5 becomes "0 min -5 s".
    /// </summary>
    string secondsToMinutes(int time)
    {
        int sec = time % 60;
        int minutes = (time - sec) / 60;

        return minutes + " min " + sec + " s";
    }

    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);
        ch.character.ActionBlockedAll = true;
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);

        ch.character.ActionBlockedAll = false;
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);
        c.timer += delta;
    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        return c.timer >= activeTime;
    }
}
