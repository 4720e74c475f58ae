/*
 * Short burning effect. On enable it spawns the configured fire particle object under the
 * character's bone_1 and switches the fire animation on; on disable it switches the animation off
 * and destroys that object. Each update adds one point of SUFFERING to global resources and to the
 * character's resource info whenever the whole-second part of the container timer changes. Removal
 * is requested once the timer reaches 3.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_OnFire")]
public class CharacterModifier_OnFire : CharacterModifier
{

    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        base.onModifierEnable(ch, c);
        // -1 never equals a truncated non-negative timer, so the first update grants suffering
        // right away.
        ch.character.OnFireLastTime = -1;

        var prog = GlobalDataContainer.It.hellProgressController;
        if(prog != null && prog.Config != null)
        {
            var fireParticles = prog.Config.OnFireParticles;

            // Any earlier fire object is destroyed first, so re-enabling does not leave it behind.
            if (ch.OnFireAnimator != null)
            {
                GameObject.Destroy(ch.OnFireAnimator.gameObject);
                ch.OnFireAnimator = null;
            }

            ch.OnFireAnimator = GameObject.Instantiate(fireParticles, ch.animControl.transform.Find("bone_1"));
            ch.OnFireAnimator.transform.localPosition = new Vector3(0f, 0.4f, 0f);
            ch.OnFireAnimator.transform.localRotation = Quaternion.Euler(0, 0, -90);
            ch.animControl.setOnFire(true);
        }
    }
    
    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.animControl.setOnFire(false);
        base.onModifierDisable(ch, c);
        if(ch.OnFireAnimator != null)
        {
            GameObject.Destroy(ch.OnFireAnimator.gameObject);
            ch.OnFireAnimator = null;
        }
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        base.onModifierUpdate(ch, c, delta);
        c.timer += delta;

        // With 0.4 s updates the timer reads 0.4, 0.8, 1.2, so suffering is added at 0.4 and at
        // 1.2 only.
        if ((int)c.timer != ch.character.OnFireLastTime)
        {
            ch.character.OnFireLastTime = (int)c.timer;

            ResourcesController rc = GlobalDataContainer.It.resourcesControl;
            rc.resourceData.add(ResourceType.SUFFERING, 1f);
            rc.updateUI();
            ch.character.AddResourceInfo(ResourceType.SUFFERING, 1f);
        }

    }

    public override bool shouldBeRemoved(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        if (c.timer >= 3)
        {
            return true;
        }

        return false;
    }
}
