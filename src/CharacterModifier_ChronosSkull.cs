/*
 * A timed modifier that, at a steady interval, changes game speed and sets the global production
 * cycle multiplier to a random value. Disabling it resets that multiplier to 1. The step counter
 * state is a field on the asset, not in the container, so it is shared by every use of this asset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_ChronosSkull")]
public class CharacterModifier_ChronosSkull : CharacterModifier
{
    [Header("Pandora Box")]
    [TooltipAttribute("Active time in seconds")]
    public float activeTime = 100;
    public string beforeTimeLeft = "<br><color =#6e2f00>";
    public ObjectLocalizedText timeLeftText;

    [TooltipAttribute("(0; infinity)")]
    public float cycleMulChangeMin;
    [TooltipAttribute("(0; infinity)")]
    public float cycleMulChangeMax;
    public float timeOffsetForChange;

    int state = 0;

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
        int sec = time % 60;
        int minutes = (time - sec) / 60;

        return minutes + " min " + sec + " s";
    }

    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);

        // Starting at 1 puts the first change at timeOffsetForChange seconds rather than at once.
        state = 1;
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);

        // Resets to 1 without regard to any other source of this global value.
        ConstructionProduct.globalCycleMultiplier = 1;
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);
        c.timer += delta;

        // With an offset of 10, changes fire at timer 10, 20, 30 and so on. Only one change
        // happens per update, even if several thresholds were passed. With an offset of 0, a
        // change fires every update.
        if(c.timer >= timeOffsetForChange * state)
        {
            GlobalDataContainer.It.timeController.changeSpeed();
            // Random.Range on floats may return either bound, so the tooltip ranges require
            // positive values.
            ConstructionProduct.globalCycleMultiplier = Random.Range(cycleMulChangeMin, cycleMulChangeMax);
            state++;
        }
    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        return c.timer >= activeTime;
    }
}
