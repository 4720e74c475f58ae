/*
 * Legend modifier part that multiplies the walker's move speed by _Value on apply and divides by
 * it on removal. With a value of 2, a speed of 3 becomes 6 and then returns to 3. _Value must be
 * nonzero for removal to undo it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendChangeMoveSpeed")]
public class LegendChangeMoveSpeed : LegendModifierPart
{
    [SerializeField] private float _Value;

    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.character.stateController.walker.moveSpeed *= _Value;
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.character.stateController.walker.moveSpeed /= _Value;
    }
}
