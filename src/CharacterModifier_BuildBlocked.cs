/*
 * The modifier is removed once its character is not waiting for limbo and cannot use the BUILD
 * command.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "HellAssets/Data/Characters/Modifiers/CharacterModifier_BuildBlocked")]
public class CharacterModifier_BuildBlocked : CharacterModifier
{
    public override bool shouldBeRemoved(CharacterStateController c, CharacterModifiers.CharacterModifierContainer container)
    {
        var ch = c.character;

        return !ch.waitingForLimbo() && !ch.canUseCommand(CommandType.BUILD);
    }
}
