/*
 * Base legend modifier that forwards each hook (init, owner update, enable, disable, per-carrier
 * update, dig, cycle end) to every LegendModifierPart in modifierParts. LegendModifierControl
 * reads auraRange and onlySelf to decide which characters receive the modifier. Subclasses
 * override hooks for specific legends.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Overlays;



[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendModifier")]
public class LegendModifier : CharacterModifier
{
    public bool onlySelf;
    public float auraRange;


    public List<LegendModifierPart> modifierParts = new List<LegendModifierPart>();

    /// <summary>
    /// Called for the owner from LegendModifierControl.onInit. It runs each part's global init
    /// effect, then effectOnSelf.
    /// </summary>
    public virtual void onInit(Character ch)
    {
        for (int i = 0; i < modifierParts.Count; i++)
        {
            modifierParts[i].GlobalEffectOnInit(ch);
        }
        effectOnSelf();
    }

    public virtual void effectOnCharacters(List<Character> characters)
    {
        for (int i = 0; i < characters.Count; i++)
        {
            var character = characters[i];
            for (int j = 0; j < modifierParts.Count; j++)
            {
                
            }
        }
    }

    /// <summary>
    /// Owner-level update, called on each LegendModifierControl update. Subclasses that override it
    /// without calling base skip the parts' EffectOnUpdateLone.
    /// </summary>
    public virtual void onUpdate(float deltaTime, Character ch)
    {
        for (int i = 0; i < modifierParts.Count; i++)
        {
            modifierParts[i].EffectOnUpdateLone(deltaTime, ch);
        }
    }

    public virtual void effectOnSelf()
    {
        for (int i = 0; i < modifierParts.Count; i++)
        {
        }
    }

    public override float getPercMultiplierForSuffering(Character ch)
    {
        return base.getPercMultiplierForSuffering(ch);
    }

    protected void addModifierForCharacters()
    {

    }

    /// <summary>
    /// The enable, disable and per-carrier update hooks pass the carrier's state controller and
    /// modifier container to each part.
    /// </summary>
    public override void onModifierEnable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        for (int i = 0; i < modifierParts.Count; i++)
        {
            modifierParts[i].EffectOnCharacter(ch, c);
        }
    }

    public override void onModifierDisable(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        for (int i = 0; i < modifierParts.Count; i++)
        {
            modifierParts[i].EffectOnRemoveFromCharacter(ch, c);
        }
    }

    public override void onModifierUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
        for (int i = 0; i < modifierParts.Count; i++)
        {
            modifierParts[i].EffectOnUpdate(ch, c, delta);
        }
    }

    public override void EffectOnDig(GroundCellHolder cell)
    {
        // Only the dig and cycle-end hooks check modifierParts for null before looping.
        if (modifierParts != null)
        {
            for (int i = 0; i < modifierParts.Count; i++)
            {
                modifierParts[i].EffectOnDig(cell);
            }
        }
    }

    public override void EffectOnCycleEnd(ConstructionProduct p)
    {
        if (modifierParts != null)
        {
            for (int i = 0; i < modifierParts.Count; i++)
            {
                modifierParts[i].EffectOnCycleEnd(p);
            }
        }
    }
}
