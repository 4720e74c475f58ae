/*
 * The modifier is removed once its character is not waiting for limbo and cannot use the DIG
 * command.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_DigBlocked")]
public class CharacterModifier_DigBlocked : CharacterModifier
{
    public override bool shouldBeRemoved(CharacterStateController c, CharacterModifiers.CharacterModifierContainer container)
    {
        var ch = c.character;

        return !ch.waitingForLimbo() && !ch.canUseCommand(CommandType.DIG);
    }

}
