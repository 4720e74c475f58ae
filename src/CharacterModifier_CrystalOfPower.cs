/*
 * A timed modifier that sets every need multiplier of its character to 0 while active. Each update
 * adds delta to the container's timer, and it is removed at activeTime. The description adds the
 * remaining time.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_CrystalOfPower")]
public class CharacterModifier_CrystalOfPower : CharacterModifier
{
    [Header("CrystalOfPower")]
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
        return base.getDesc()+GlobalDataContainer.It.localizationHandler.timeLeft.getText() + secondsToMinutes((int)(activeTime - c.timer));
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

        ch.character.needsControl.setMultiplierForAll(0);
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);

        // Multipliers go back to 1 only when the superStar modifier is not active, so that
        // modifier keeps control of the needs.
        if (!ch.character.modifiers.hasActiveModifier(GlobalDataContainer.It.mainSettings.modifiersData.superStar))
        {
            ch.character.needsControl.setMultiplierForAll(1);
        }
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
