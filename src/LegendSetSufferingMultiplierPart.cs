/// <summary>
/// Legend modifier part that, on apply, adds a suffering multiplier modifier of 0 to the character.
/// </summary>
public class LegendSetSufferingMultiplierPart : LegendModifierPart
{
    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        ch.character.modifiers.addModifierSufferingMultiplier(0f);
    }
}
