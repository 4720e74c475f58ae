/*
 * Legend modifier part that shifts a character's skill levels by per-skill deltas while applied.
 * Each entry in skillsToChange supplies a skill type, and its SkillLevel holds the delta.
 * changeSimSkills adds the deltas on apply and subtracts them on removal, clamping every result to
 * the range 1 to 3.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/Legends/LegendsModifiers/LegendsModifiersParts/LegendChangeSimSkilllsBy")]
public class LegendChangeSimSkilllsBy : LegendModifierPart
{
    [SerializeField][Tooltip("Wartość o jaką mamy zmienić cooking skill")]
    private int changeCookingSkillBy;
    [SerializeField][Tooltip("Wartość o jaką mamy zmienić crafting skill")]
    private int changeCraftingSkillBy;
    [SerializeField][Tooltip("Wartość o jaką mamy zmienić digging skill")]
    private int changeDiggingSkillBy;
    [SerializeField][Tooltip("Wartość o jaką mamy zmienić researching skill")]
    private int changeResearchingSkillBy;
    [SerializeField][Tooltip("Wartość o jaką mamy zmienić Construction skill")]
    private int changeConstructiongSkillBy;
    [SerializeField][Tooltip("Wartość o jaką mamy zmienić Bartening skill")]
    private int changeBarteningSkillBy;
    [SerializeField]
    private List<CharacterUsedSkill> skillsToChange = new List<CharacterUsedSkill>();
    
    
    public override void EffectOnCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        changeSimSkills(ch.character.modifiers.Skills);
    }

    public override void EffectOnRemoveFromCharacter(CharacterStateController ch, CharacterModifiers.CharacterModifierContainer c)
    {
        changeSimSkills(ch.character.modifiers.Skills, false);
    }

    void changeSimSkills(CharacterModifiers.CharacterSkills skills, bool adding = true)
    {
        // The sign flip lets one routine serve both cases: a delta of 2 adds 2 on apply and
        // subtracts 2 on removal.
        int addingMultiplier = 1;

        if (!adding)
            addingMultiplier = -1;
        
        foreach (var skill in skillsToChange)
        {
            
            int currentSkillChange = skill.SkillLevel;

            CharacterUsedSkill currentSkill = skills.findSkillOfType(skill.Skill.type);
            
            // Because of the clamp, apply and removal are not exact inverses: level 3 with a delta
            // of 1 stays 3, and removal then leaves 2.
            currentSkill.SetSkillLevel(Mathf.Clamp(currentSkill.SkillLevel + (currentSkillChange * addingMultiplier),1,3));
        }
    }
}
