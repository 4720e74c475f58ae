/*
 * Modifier part whose apply and remove overrides are both empty, so attaching or detaching it
 * changes nothing on the character.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Devils/DevilsModifiers/DevilsEffects/PrDevilEffectPart")]
public class PrDevilEffectPart : LegendModifierPart
{
    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
    }
}
