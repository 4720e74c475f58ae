/*
 * A timed modifier that scales walk speed and digging work by set multipliers and undoes them by
 * division on disable. On disable it also calls updateEvacuation and updateTiredness with an
 * amount that grows with the stack count. Each stack rewinds the timer to extend the effect.
 */
using static CharacterModifiers;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_DrinkCoffee")]
public class CharacterModifier_DrinkCoffee : CharacterModifier
{
    [TooltipAttribute("Active time in seconds")]
    public float activeTime = 100;

    public float _movementSpeedMultiplier;
    public float _digMultiplier;

    public override void initLocalization()
    {
        base.initLocalization();
    }

    public override string getDesc(CharacterStateController ch = null, CharacterModifierContainer c = null)
    {
        return base.getDesc() + GlobalDataContainer.It.localizationHandler.timeLeft.getText() + secondsToMinutes((int)(activeTime - c.timer));
    }

    private string secondsToMinutes(int time)
    {
        int sec = time % 60;
        int minutes = (time - sec) / 60;

        return minutes + " min " + sec + " s";
    }

    public override void onModifierEnable(CharacterStateController ch, CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);
        ch.walker.moveSpeed *= _movementSpeedMultiplier;
        ch.character.WorkPointDiggingMultiplier *= _digMultiplier;
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);
        c.timer += delta;
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);
        // Both multipliers must be nonzero, or the division cannot restore the original values.
        ch.walker.moveSpeed /= _movementSpeedMultiplier;
        ch.character.WorkPointDiggingMultiplier /= _digMultiplier;
        
        const float effectToRecover = 35f;
        
        // The amount is 35 per stack, so a stack of 2 passes 70 to each need update.
        ch.character.needsControl.updateEvacuation(effectToRecover * c.stack);
        ch.character.needsControl.updateTiredness(effectToRecover * c.stack);
    }

    public override void onModifierStack(CharacterStateController ch, CharacterModifierContainer c, int stackAmount)
    {
        // The rewind is activeTime minus 5 per stack, clamped to 0 to 300. With activeTime 100 and
        // a stackAmount of 3, the timer drops by 85, from 50 to -35. From a stackAmount of 20 up,
        // the rewind is 0.
        c.timer -= Mathf.Clamp(activeTime - (stackAmount * 5), 0, 300f);
    }
    
    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifierContainer c)
    {
        return c.timer >= activeTime;
    }
}
