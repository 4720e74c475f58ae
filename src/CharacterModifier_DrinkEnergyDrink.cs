/*
 * Timed drink effect that multiplies the character's walker move speed and digging work multiplier
 * on enable and divides both back on disable. The container timer adds up elapsed seconds in each
 * update, and removal is requested once it reaches activeTime. Stacking pushes the timer back to
 * extend the effect, and disable also sends evacuation and tiredness updates scaled by the stack
 * count.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_DrinkEnergyDrink")]
public class CharacterModifier_DrinkEnergyDrink : CharacterModifier
{
    [Tooltip("Active time in seconds")]
    public float activeTime = 100;

    public float _movementSpeedMultiplier;
    public float _digMultiplier;

    public override void initLocalization()
    {
        base.initLocalization();
    }

    public override string getDesc(CharacterStateController ch = null, CharacterModifiers.CharacterModifierContainer c = null)
    {
        return base.getDesc() + GlobalDataContainer.It.localizationHandler.timeLeft.getText() + secondsToMinutes((int)(activeTime - c.timer));
    }

    /// <summary>
    /// Splits whole seconds into minutes and a remainder: 125 gives 125 % 60 = 5 s and (125 - 5) /
    /// 60 = 2 min, shown as "2 min 5 s".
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
        ch.character.WorkPointDiggingMultiplier *= _digMultiplier;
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
        ch.character.WorkPointDiggingMultiplier /= _digMultiplier;
        // Each need gets 50 per stack, so a stack of 3 passes 150.
        ch.character.needsControl.updateEvacuation(50*c.stack);
        ch.character.needsControl.updateTiredness(50 * c.stack);
    }

    public override void onModifierStack(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, int stackAmount)
    {
        // Subtracting from the elapsed timer adds remaining time. With activeTime 100 and
        // stackAmount 2 the timer drops by 90. From stackAmount 20 upward the clamp yields 0 and
        // nothing is added, and the timer may go below zero.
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
