/*
 * Legend modifier part that scales a character's digging, constructing and deconstructing speed by
 * configured percentages while applied, and restores base values on removal. Each percentage
 * becomes a factor of 1 + p/100, so 25 gives 1.25 and -50 gives 0.5. Digging and deconstructing
 * are stored as whole work points computed from the base values in charParams. Constructing is
 * passed as a legend multiplier instead.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendChangeActionPointsByPercentage")]
public class LegendChangeActionPointsByPercentage : LegendModifierPart
{
    [SerializeField][Tooltip("Procent o jaki ma zostać zmodyfikowana prędkość kopania")] 
    private float changgeDiggingByPercentage;
    [SerializeField][Tooltip("Procent o jaki ma zostać zmodyfikowana prędkość konstruowania")] 
    private float changeConstructingByPercentage;
    [SerializeField][Tooltip("Procent o jaki ma zostać zmodyfikowana prędkość dekonstrukcji")] 
    private float changeDeconstructingByPercentage;

    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        setCharacterDiggingPointsWithMultiplier(ch);
        setCharacterConstructingPointsWithMultiplier(ch);
        setCharacterDeconstructingPointsWithMultiplier(ch);
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        // Removal writes the charParams base points and a legend constructing multiplier of 1,
        // whatever percentages were applied.
        setCharacterDefaultDiggingPoints(ch);
        setCharacterDefaultConstructingPoints(ch);
        setCharacterDefaultDeconstructingPoints(ch);
    }

    void setCharacterConstructingPointsWithMultiplier(CharacterStateController ch)
    {
        setCharacterDefaultConstructingPoints(ch);
        var multiplier = 1 + (changeConstructingByPercentage / 100f);
        ch.character.characterValuesSpeed.setConstructingMultiplierFromLegend(multiplier);
    }

    void setCharacterDeconstructingPointsWithMultiplier(CharacterStateController ch)
    {
        setCharacterDefaultDeconstructingPoints(ch);
        var multiplier = 1 + (changeDeconstructingByPercentage / 100f);
        // Points are computed from the base value in charParams, not the current one, so
        // reapplying does not compound. The int cast truncates, so 7 points at 1.25 give 8 rather
        // than 8.75.
        var newPoints = (int)(ch.character.charParams.workPointsPerTick_Deconstructing * multiplier);
        ch.character.characterValuesSpeed.SetDeconstructingPoints(newPoints);
    }

    void setCharacterDiggingPointsWithMultiplier(CharacterStateController ch)
    {
        setCharacterDefaultDeconstructingPoints(ch);
        var multiplier = 1 + (changgeDiggingByPercentage / 100f);
        // The same truncation applies here: 10 points at -15% give 8.5, which is stored as 8.
        var newPoints = (int)(ch.character.charParams.workPointsPerTick_Digging * multiplier);
        ch.character.characterValuesSpeed.SetDiggingPoints(newPoints);
    }

    static void setCharacterDefaultConstructingPoints(CharacterStateController ch)
    {
        ch.character.characterValuesSpeed.setConstructingMultiplierFromLegend(1);
    }
    
    static void setCharacterDefaultDeconstructingPoints(CharacterStateController ch)
    {
        ch.character.characterValuesSpeed.SetDeconstructingPoints(ch.character.charParams.workPointsPerTick_Deconstructing);
    }

    static void setCharacterDefaultDiggingPoints(CharacterStateController ch)
    {
        ch.character.characterValuesSpeed.SetDiggingPoints(ch.character.charParams.workPointsPerTick_Digging);
    }
}
