/*
 * Displays four skills of a character as rows of three bars. Whole levels fill bars, and progress
 * toward the next level shows as a quarter-step partial bar.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LimboSkillSlot : MonoBehaviour
{
    public TextMeshProUGUI skillName;
    public Image[] bars = new Image[3];
}

public class LimboSkillsContainer : MonoBehaviour
{
    public Sprite fullBarSprite;
    public Sprite emptyBarSprite;
    public Sprite skillValue25;
    public Sprite skillValue50;
    public Sprite skillValue75;
    /// <summary>
    /// InitSkills fixes the rows as 0 cooking, 1 constructing, 2 digging and 3 bartending, so four
    /// slots are needed.
    /// </summary>
    public LimboSkillSlot[] limboSkillSlots = new LimboSkillSlot[4];
    private Character _character;

    public void InitSkills(Character character)
    {
        this._character = character;
        CharacterModifiers.CharacterSkills characterSkills = character.modifiers.Skills;
        SetBarsToColor(0, characterSkills.findSkillOfType(CharacterSkill.SkillType.COOKING), 1);
        SetBarsToColor(1, characterSkills.findSkillOfType(CharacterSkill.SkillType.CONSTRUCTING), character.WorkPointConstructingMultiplier);
        SetBarsToColor(2, characterSkills.findSkillOfType(CharacterSkill.SkillType.DIGGING), character.WorkPointDiggingMultiplier);
        SetBarsToColor(3, characterSkills.findSkillOfType(CharacterSkill.SkillType.BARTENING), 1);
    }

    public void SetBarsToColor(int index, CharacterUsedSkill skill, float charMultiplier)
    {
        // Reads _character, so InitSkills must have set it before this is called.
        var modifs = this._character.modifiers.modifiers;
        var usableModifs = new System.Collections.Generic.List<CharacterModifier>();

        for (int i = 0; i < modifs.Count; ++i)
            if (modifs[i].m.IsValidForSkill(skill.Skill.type))
                usableModifs.Add(modifs[i].m);

        limboSkillSlots[index].skillName.text = skill.Skill.usedSkillName.getText();
        // Bar n is full when the level exceeds n, so level 2 fills bars 0 and 1.
        limboSkillSlots[index].bars[0].sprite = skill.SkillLevel >= 1 ? fullBarSprite : emptyBarSprite;
        limboSkillSlots[index].bars[1].sprite = skill.SkillLevel >= 2 ? fullBarSprite : emptyBarSprite;
        limboSkillSlots[index].bars[2].sprite = skill.SkillLevel >= 3 ? fullBarSprite : emptyBarSprite;

        Sprite spriteToSet = emptyBarSprite;

        // Progress is rounded down to the 25, 50 or 75 percent sprite; no progress or under 25
        // percent leaves the bar empty.
        if (skill.Progress > 0)
        {
            float progressNormalized = skill.GetProgressNormalized();
            if (progressNormalized >= .75f)
            {
                spriteToSet = skillValue75;
            }
            else if (progressNormalized >= .50f)
            {
                spriteToSet = skillValue50;
            }
            else if (progressNormalized >= .25f)
            {
                spriteToSet = skillValue25;
            }
        }

        // The partial sprite lands on the first unfilled bar, and at level 3 every bar stays full.
        // For example, level 1 with normalized progress 0.6 shows full, 50 percent and empty.
        if (skill.SkillLevel < 3)
        {
            limboSkillSlots[index].bars[skill.SkillLevel].sprite = spriteToSet;
        }
    }
}
