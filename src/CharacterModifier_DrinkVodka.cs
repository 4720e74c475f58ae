/*
 * Timed drink effect that multiplies walker move speed and sets a special multiplier on the
 * evacuation need until the container timer reaches activeTime. Stacking moves the timer back so
 * the effect lasts longer. Disable divides the speed back out, passes the reciprocal evacuation
 * multiplier, and sends a tiredness update of 100 per stack.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_DrinkVodka")]
public class CharacterModifier_DrinkVodka : CharacterModifier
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
    /// Converts whole seconds to "min" and "s" parts, so 90 becomes "1 min 30 s".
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
        // The reciprocal of the enable value reverses the evacuation multiplier set in
        // onModifierEnable.
        ch.character.needsControl.setSpecialMul(1/ _evacuationMultiplier, CharacterNeedType.EVACUATION);
        // Tiredness gets 100 per stack, so a stack of 2 passes 200.
        ch.character.needsControl.updateTiredness(100 * c.stack);
    }

    public override void onModifierStack(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, int stackAmount)
    {
        // The clamp keeps the extension within 0..300 seconds. With activeTime 100 and stackAmount
        // 4 the timer moves back by 80.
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
