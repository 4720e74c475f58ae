/*
 * Timed drink effect that multiplies walker move speed and sets a special multiplier on the
 * evacuation need while it is active. The container timer adds up elapsed seconds, and removal is
 * requested once it reaches activeTime. Stacking moves the timer back to lengthen the effect.
 * Disable undoes speed and evacuation and sends a tiredness update of 50 per stack.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_DrinkRootBeer")]
public class CharacterModifier_DrinkRootBeer : CharacterModifier
{
    [Tooltip("Active time in seconds")]
    public float activeTime = 100;

    public float _movementSpeedMultiplier;
    public float _evacuationMultiplier;

    public override void initLocalization()
    {
        base.initLocalization();
    }

    public override string getDesc(CharacterStateController ch = null, CharacterModifiers.CharacterModifierContainer c = null)
    {
        return base.getDesc() + GlobalDataContainer.It.localizationHandler.timeLeft.getText() + secondsToMinutes((int)(activeTime - c.timer));
    }

    /// <summary>
    /// Whole seconds become minutes plus remainder, so 59 shows as "0 min 59 s" and 61 as "1 min 1
    /// s".
    /// </summary>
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
        base.onModifierEnable(ch, c);
        ch.walker.moveSpeed *= _movementSpeedMultiplier;
        ch.character.needsControl.setSpecialMul(_evacuationMultiplier, CharacterNeedType.EVACUATION);
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);

        c.timer += delta;
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);
        ch.walker.moveSpeed /= _movementSpeedMultiplier;
        // Passes the reciprocal of the value given on enable for the evacuation need.
        ch.character.needsControl.setSpecialMul(1 / _evacuationMultiplier, CharacterNeedType.EVACUATION);
        ch.character.needsControl.updateTiredness(50 * c.stack);
    }
    public override void onModifierStack(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, int stackAmount)
    {
        // Extends the effect by activeTime minus 5 per stack amount, capped to 0..300. With
        // activeTime 100 and stackAmount 1 the timer moves back by 95 seconds.
        c.timer -= Mathf.Clamp(activeTime - stackAmount * 5, 0, 300);
    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        if (c.timer >= activeTime)
        {
            return true;
        }

        return false;
    }
}
