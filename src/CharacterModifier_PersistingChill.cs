/*
 * Chill effect that slows walker move speed and turns on the freezing animation. It adds one point
 * of SUFFERING each time the whole-second part of the container timer changes. Its length is set
 * on enable in PersistingChillMaxTime, while ColdPlaceActive instead keeps it alive based on
 * distance from one construction. Disable restores speed, turns freezing off and clears
 * ColdPlaceActive.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_PersistingChill")]
public class CharacterModifier_PersistingChill : CharacterModifier
{
    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);
        ch.character.PersistingChillLastTime = -1;

        // With the DeepFreeze perk and a Cold trait (hasTrait returning an index other than -1),
        // the chill lasts 12 s at 0.7 speed; otherwise it lasts 8 s at 0.6.
        if (GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.DeepFreeze)
            && ch.character.characterTraits.hasTrait("Cold") != -1)
        {
            ch.character.PersistingChillMaxTime = 12;
            ch.walker.moveSpeed *= 0.7f;
        }
        else
        {
            ch.character.PersistingChillMaxTime = 8;
            ch.walker.moveSpeed *= 0.6f;
        }

        if (ch.character.ColdPlaceActive)
            ch.character.PersistingChillMaxTime = 1;

        ch.animControl.setFreezing(true);
    }
    
    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierDisable(ch, c);

        // The condition is evaluated again rather than stored, so the divisor matches the enable
        // factor only if perk and trait are the same as at enable.
        bool mult0_7 = GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.DeepFreeze) && ch.character.characterTraits.hasTrait("Cold") != -1;

        ch.walker.moveSpeed /= mult0_7 ? 0.7f : 0.6f;

        ch.animControl.setFreezing(false);
        ch.character.ColdPlaceActive = false;

    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);
        c.timer += delta;

        if ((int)c.timer != ch.character.PersistingChillLastTime)
        {
            ch.character.PersistingChillLastTime = (int)c.timer;

            ResourcesController rc = GlobalDataContainer.It.resourcesControl;

            rc.resourceData.add(ResourceType.SUFFERING, 1f);
            rc.updateUI();
            ch.character.AddResourceInfo(ResourceType.SUFFERING, 1f);
        }

    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        if (ch.character.ColdPlaceActive)
        {
            // Measures from the construction with ID 26 to a point two map units left of the
            // character. A construction at (10,5) and a character at (14,5) give distance 2, so
            // the chill stays; a distance of 6 or more ends it.
            if(Vector2.Distance(GlobalDataContainer.It.constrMgr.getConstructionByID(26).pos, new Vector2(ch.character.MapPositionX-2, ch.character.MapPositionY))>= 6)
            {
                ch.character.ColdPlaceActive = false;
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (c.timer >= ch.character.PersistingChillMaxTime)
        {
            return true;
        }

        return false;
    }
}
