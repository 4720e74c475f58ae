/*
 * Modifier part that multiplies the character walker's move speed by a configured factor on apply
 * and divides it back out on removal.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Devils/DevilsModifiers/DevilsEffects/MovementDevilEffectPart")]

public class MovementDevilEffectPart : LegendModifierPart
{
    [SerializeField] float newWalkSpeedMultiplier;

    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.character.stateController.walker.moveSpeed *= newWalkSpeedMultiplier;
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        // Divides by the same factor it multiplied by: with speed 4 and factor 1.5, apply gives 6
        // and removal gives 4 again.
        ch.character.stateController.walker.moveSpeed /= newWalkSpeedMultiplier;
    }
}
