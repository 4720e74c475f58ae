/*
 * Defines a perk as a data asset. Activate casts the asset's ID to HellProgressPerkName and runs
 * that perk's effect on live game state reached through GlobalDataContainer.It: the characters,
 * the constructions, or calls into the hell progress controller. OnGameLoad only calls Activate,
 * so the same effects are applied again after a load. Effects that multiply a value, such as The
 * Void, multiply again on every call. Effects that assign a value, such as Legendary Stamina, give
 * the same result however often they run.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/HellProgress/Perks/HellProgressPerk")]
public class HellProgressPerk : ScriptableObject {

    #region Public Enumerators 

    /// <summary>
    /// The values are set explicitly, so assets that store the number keep their meaning if members
    /// are reordered.
    /// </summary>
    public enum Type {
        Blood = 0,
        Fire = 1,
        Cold = 2,
        Electricy = 3,
        Claustrophobia = 4,
        General = 5

    }

    #endregion

    #region Public Fields 

    /// <summary>
    /// Activate casts this straight to HellProgressPerkName. An ID that matches none of the handled
    /// cases does nothing.
    /// </summary>
    public int ID;
    public int Talents;
    public ObjectLocalizedText Name;
    public ObjectLocalizedText Description;
    public bool HasBlockingPerk = false;
    public HellProgressPerkName BlockingPerk;

    #endregion

    #region Public Methods 

    /// <summary>
    /// Dispatches on the perk name. Some cases run a private Apply method that changes characters
    /// or constructions, and others hand the work to hellProgressController.
    /// </summary>
    public void Activate() {
        // any additional commands for perk with concrete ID

        switch((HellProgressPerkName)ID) {
        case HellProgressPerkName.GrowingCold:
            ApplyGrowingCold();
            break;
        case HellProgressPerkName.LegendaryStamina:
            ApplyLegendaryStamina();
            break;

        case HellProgressPerkName.Meditation:
            ApplyMeditation();
            break;

        case HellProgressPerkName.MeltingIce:
            ApplyMeltingIce();
            break;

        case HellProgressPerkName.PolarOpposite:
            ApplyPolarOpposite();
            break;

        case HellProgressPerkName.ImpMaid:
            GlobalDataContainer.It.hellProgressController.RunImpMaid();
            break;

        case HellProgressPerkName.ImpMistress:
            GlobalDataContainer.It.hellProgressController.RunImpMistress();
            break;

        case HellProgressPerkName.ImpHRAssistant:
            GlobalDataContainer.It.hellProgressController.RunImpHRAssistant();
            break;

        case HellProgressPerkName.Volcano:
            ApplyVolcano();
            break;

        case HellProgressPerkName.BloodCrypt:
            ApplyBloodCrypt();
            break;

        case HellProgressPerkName.ElectricalInfusion:
            // The count is assigned, not added, so activating the perk again resets it to 5.
            GlobalDataContainer.It.hellProgressController.ElectricalInfusionCount = 5;
            break;

        case HellProgressPerkName.TheVoid:
            ApplyTheVoid();
            break;

        case HellProgressPerkName.SharedPain:
            ApplySharedPain();
            break;
        case HellProgressPerkName.ColdPlace:
            GlobalDataContainer.It.hellProgressController.ApplyWind();
            break;
        }

    }

    public void OnGameLoad() {
        Activate();
    }

    #endregion

    #region Private Methods 

    /// <summary>
    /// Runs the battle royale controller's hook first. Then every character whose "Small Spaces"
    /// trait value is at least 100 gets its work, suffering, walk speed and per-need multipliers
    /// scaled by 1.25. For example, a walk speed of 2.0 becomes 2.5.
    /// </summary>
    private void ApplyTheVoid() {
        GlobalDataContainer.It.BattleRoyaleController.RunForPerkTheVoid();
        var chars = GlobalDataContainer.It.charsMgr.characters;
        for(int i = 0; i < chars.Count; i++) {
            // small spaces, hate specific
            int hasTrait = chars[i].characterTraits.hasTrait("Small Spaces");
            // hasTrait returns the trait's index, or -1 if the character lacks it; the index is
            // then used to read that trait's value.
            if(hasTrait != -1 && chars[i].characterTraits.getTraitsValue(hasTrait) >= 100) {
                chars[i].WorkPointConstructingMultiplier *= 1.25f;
                chars[i].WorkPointDeconstructingMultiplier *= 1.25f;
                chars[i].WorkPointDiggingMultiplier *= 1.25f;
                chars[i].SufferingBonusMultiplier *= 1.25f;
                chars[i].charParams.walkSpeed *= 1.25f;
                for(int j = 0; j < chars[i].needsControl.needs.Count; j++) {
                    chars[i].needsControl.needs[j].currentNeedMultiplier_Modifier *= 1.25f;
                }
            }
        }
    }

    /// <summary>
    /// Each construction recomputes its own shared-pain state; the perk itself holds no state.
    /// </summary>
    private void ApplySharedPain() {
        var cons = GlobalDataContainer.It.constrMgr.constructions;
        for(int i = 0; i < cons.Count; i++) {
            cons[i].UpdateSharedPain();
        }
    }

    private void ApplyBloodCrypt() {
    }

    private void ApplyVolcano() {
    }

    /// <summary>
    /// Runs the starting effect of each character's sin a second time. Characters with no sin are
    /// skipped.
    /// </summary>
    private void ApplyMeditation() {
        var chars = GlobalDataContainer.It.charsMgr.characters;
        for(int i = 0; i < chars.Count; i++) {
            var sin = chars[i].modifiers.sinnerSin;
            if(sin != null) {
                sin.effectOnStart(chars[i]);
            }
        }
    }

    /// <summary>
    /// Only LegendCharacter instances are affected. The multiplier is assigned, not multiplied, so
    /// repeated activation stays at 0.5.
    /// </summary>
    private void ApplyLegendaryStamina() {
        var chars = GlobalDataContainer.It.charsMgr.characters;
        for(int i = 0; i < chars.Count; i++) {
            if(chars[i] is LegendCharacter) {
                chars[i].needsControl.LegendaryStaminaPerkMultiplier = 0.5f;
            }
        }
    }

    /// <summary>
    /// Swaps the Cold trait for the Fire trait from main settings in the same slot and passes 150
    /// to changeTraitValue. It then merges duplicates for every character, not only those that
    /// changed. For example, traits [Cold, Fire] become [Fire, Fire] and merge into one Fire trait
    /// holding the larger value.
    /// </summary>
    private void ApplyMeltingIce() {
        var NT_fire = GlobalDataContainer.It.mainSettings.GetCharacterTrait("Fire");
        var chars = GlobalDataContainer.It.charsMgr.characters;
        for(int i = 0; i < chars.Count; i++) {
            int hasTrait = chars[i].characterTraits.hasTrait("Cold");
            if(hasTrait != -1) {
                chars[i].characterTraits.traits[hasTrait] = NT_fire;
                chars[i].characterTraits.changeTraitValue(hasTrait, 150);
            }
            StackSameModifiers(chars[i]);
        }
    }

    /// <summary>
    /// Characters that have a Cold trait pass 125 to changeTraitValue; everyone else is untouched.
    /// </summary>
    private void ApplyGrowingCold() {
        var chars = GlobalDataContainer.It.charsMgr.characters;
        for(int i = 0; i < chars.Count; i++) {
            int hasTrait = chars[i].characterTraits.hasTrait("Cold");
            if(hasTrait != -1) {
                chars[i].characterTraits.changeTraitValue(hasTrait, 125);
            }
        }
    }

    /// <summary>
    /// Mirrors Melting Ice: Fire becomes Cold. The value is 125 when Growing Cold is already active
    /// and 100 otherwise, so the converted trait matches the level Growing Cold would give.
    /// </summary>
    private void ApplyPolarOpposite() {
        var NT_cold = GlobalDataContainer.It.mainSettings.GetCharacterTrait("Cold");
        var cold_value = GlobalDataContainer.It.hellProgressController.IsPerkActive(HellProgressPerkName.GrowingCold) ? 125 : 100;
        var chars = GlobalDataContainer.It.charsMgr.characters;
        for(int i = 0; i < chars.Count; i++) {
            int hasTrait = chars[i].characterTraits.hasTrait("Fire");
            if(hasTrait != -1) {
                chars[i].characterTraits.traits[hasTrait] = NT_cold;
                chars[i].characterTraits.changeTraitValue(hasTrait, cold_value);
            }
            StackSameModifiers(chars[i]);
        }
    }

    /// <summary>
    /// If character has 2 traits of the same type it merge them together and take mximum value
    /// </summary>
    private void StackSameModifiers(Character ch) {
        // The merge only runs when there are exactly two traits; with one trait, or three or more,
        // nothing changes.
        if(ch.characterTraits.traits.Length == 2) {
            string t1 = ch.characterTraits.traits[0].subTraitName;
            string t2 = ch.characterTraits.traits[1].subTraitName;

            if(t1.Equals(t2)) {
                // Both values are read before the array is replaced, because index 1 no longer
                // exists afterwards. For example, values 150 and 120 give 150, which is cast to
                // int.
                float value = Mathf.Max(ch.characterTraits.getTraitsValue(0), ch.characterTraits.getTraitsValue(1));
                var trait = ch.characterTraits.traits[0];
                // The first trait object is kept in a new one-element array, and the merged value
                // is written back onto it.
                ch.characterTraits.traits = new CharacterSubTrait[1];
                ch.characterTraits.traits[0] = trait;
                ch.characterTraits.changeTraitValue(0, (int)value);
            }
        }
    }

    #endregion
}
