/*
 * Overrides only the removal check, which is based on the critical state of needs 0 to 3.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_NoHope")]
public class CharacterModifier_NoHope : CharacterModifier
{
    public override bool shouldBeRemoved(CharacterStateController c, CharacterModifiers.CharacterModifierContainer container)
    {
        Character character = c.character;
        // The modifier stays while isInAnyCriticalState is false or while needs 0 to 3 are all
        // critical. Otherwise removal is requested.
        if (character.needsControl.isInAnyCriticalState())
        {
            if (!character.needsControl.needs[0].isInCriticalState()) return true;
            if (!character.needsControl.needs[1].isInCriticalState()) return true;
            if (!character.needsControl.needs[2].isInCriticalState()) return true;
            if (!character.needsControl.needs[3].isInCriticalState()) return true;
        }
        return false;
    }
}
