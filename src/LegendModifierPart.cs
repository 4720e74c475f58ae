/*
 * Base asset for legend modifier parts. Every hook is virtual with an empty body, so a subclass
 * overrides only the events it reacts to, such as apply, removal, updates, digging or a cycle end,
 * and the rest do nothing.
 */
using UnityEngine;

public class LegendModifierPart : ScriptableObject
{
    public virtual void GlobalEffectOnInit(Character ch) {}
    public virtual void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c) {}
    public virtual void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c) { }

    public virtual void EffectOnUpdate(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c, float delta)
    {
    }

    public virtual void EffectOnUpdateLone(float deltaTime, Character ch)
    {
    }

    public virtual void EffectOnDig(GroundCellHolder cell) { }
    public virtual void EffectOnCycleEnd(ConstructionProduct p) { }
}
