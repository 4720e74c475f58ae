/*
 * Fills one sim list row's skill section for a character. Each skill gets an icon, a level number
 * and a name, and the bar panel shows three pips per skill with priority markers. updateValues
 * caches the character's modifiers and skills and must run before Refresh or
 * SkillPrioClickHandler, which read them. Refresh gathers the skills found for the four fixed
 * types in order and drops missing ones, so a missing skill shifts later skills into earlier
 * slots.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SimListSkillsSlot : MonoBehaviour
{
    [SerializeField]
    public Image[] images = new Image[6] ;
    [SerializeField]
    private TextMeshProUGUI[] values = new TextMeshProUGUI[6];
    [SerializeField]
    private TextMeshProUGUI[] skillNames = new TextMeshProUGUI[6];
    [SerializeField]
    private Image[] bars = new Image[6];
    [SerializeField]
    public GameObject[] prioLow;
    [SerializeField]
    public GameObject[] prioHigh;   
    [SerializeField]
    private Sprite barSpriteFull;

    [SerializeField]
    private Sprite barSpriteEmpty;
    [SerializeField]
    private Sprite barSpriteFillA;
    [SerializeField]
    private Sprite barSpriteFillB;
    [SerializeField]
    private Sprite barSpriteFillC;

    [SerializeField]
    private Sprite barSpriteFullGreen;


    /// <summary>
    /// Fixed order of the four skill types. SkillPrioClickHandler's index points into this array,
    /// not into the compacted list that Refresh builds.
    /// </summary>
    private static CharacterSkill.SkillType[] _SkillsTypes = { CharacterSkill.SkillType.CONSTRUCTING, CharacterSkill.SkillType.DIGGING, CharacterSkill.SkillType.COOKING, CharacterSkill.SkillType.BARTENING };
    private CharacterModifiers.CharacterSkills _skills;
    private CharacterModifiers _mods;

    public void updateValues(Character c)
    {
        _mods = c.modifiers;
        _skills = _mods.getSkills();
        Refresh();
    }   

    public void Refresh()
    {
        // Create a temp list of skills from the player without NULL ones
        List<CharacterUsedSkill> _tempList = new List<CharacterUsedSkill>();
        for (int i = 0; i < _SkillsTypes.Length; i++)
        {
            CharacterUsedSkill s = _skills.findSkillOfType(_SkillsTypes[i]);
            if(s  != null)
            {
                _tempList.Add(s);
            }
        }

        updateSkillImages(_tempList);
        updateSkillValues(_tempList);
        updateSkillTexts(_tempList);

        // The bar panel is filled when at least three listed skills are found; the fourth entry
        // only when every listed skill is found.
        if(_tempList.Count >= 3)
        {
            UpdateSecondPanel2Skill(0, _tempList[0],_mods);
            UpdateSecondPanel2Skill(1, _tempList[1], _mods);
            UpdateSecondPanel2Skill(2, _tempList[2], _mods);
            if(_tempList.Count >= 4)
                UpdateSecondPanel2Skill(3, _tempList[3], _mods);
        }
    }   
    
    private void updateSkillValues(List<CharacterUsedSkill> usedSkills)
    {
        // Writes only as many entries as both the found skills and the text array allow; any extra
        // labels keep their previous text.
        int v = Mathf.Min(usedSkills.Count, values.Length);

        for (int i = 0; i < v; i++)
        {
            if(values[i] != null)
            {
                values[i].text = usedSkills[i].GetSkillLevel().ToString();
            }
        }
    }

    private void updateSkillImages(List<CharacterUsedSkill> usedSkills)
    {
        int v = Mathf.Min(usedSkills.Count, images.Length);

        for (int i = 0; i < v; i++)
        {
            if (images[i] != null)
            {
                images[i].sprite = usedSkills[i].Skill.usedSprite;
            }
        }
    }
    private void updateSkillTexts(List<CharacterUsedSkill> usedSkills)
    {
        int v = Mathf.Min(usedSkills.Count, images.Length);

        for (int i = 0; i < v; i++)
        {
            if (skillNames[i] != null)
            {
                skillNames[i].text = usedSkills[i].Skill.usedSkillName.getText();
            }
        }
    }


    public void SkillPrioClickHandler(int index)
    {
        // Toggles the priority flag of the skill of the given type and redraws; a type the
        // character lacks does nothing.
        CharacterUsedSkill s = _skills.findSkillOfType(_SkillsTypes[index]);
        if(s != null)
        {
            // PRIO TOGGLE
            s.Prio = !s.Prio;
            Refresh();
        }
        else
        {
            return;
        }
    }

    // This handles the values of the 1 skill of the second panel
    // The elements are 3 images "on-off" and 1 image for the progress
    private void UpdateSecondPanel2Skill(int index, CharacterUsedSkill skill, CharacterModifiers mods)
    {
        // Pips use the green full sprite if any of the character's modifiers applies to this
        // skill's type, otherwise the normal full sprite.
        Sprite _sprite = barSpriteFull;
        if(mods != null)
        {
            if (mods.modifiers != null)
            {
                for (int i = 0; i < mods.modifiers.Count; i++)
                {
                    if (mods.modifiers[i].m.IsValidForSkill(skill.Skill.type))
                    {
                        _sprite = barSpriteFullGreen;
                        break;
                    }
                }
            }
        }

        prioLow[index].SetActive(!skill.Prio);
        prioHigh[index].SetActive(skill.Prio);

        // Skill n owns pips n*3 to n*3+2 in bars, so skill 1 uses bars 3, 4 and 5.
        Image _bar0 = bars[index * 3];
        Image _bar1 = bars[index * 3 + 1];
        Image _bar2 = bars [index * 3 + 2];
       
        _bar0.sprite = (skill.SkillLevel >= 1) ? _sprite : barSpriteEmpty;
        _bar1.sprite = (skill.SkillLevel >= 2) ? _sprite : barSpriteEmpty;
        _bar2.sprite = (skill.SkillLevel >= 3) ? _sprite : barSpriteEmpty;


        Sprite _spriteFillCurrentSprite = barSpriteEmpty;
        // Progress picks a partial sprite: 0.25 or more gives A, 0.5 or more gives B, and 0.75 or
        // more gives C. Below 0.25, or with no progress, the pip stays empty.
        if(skill.Progress > 0)
        {
            float p = skill.GetProgressNormalized();
            if(p >= 0.75f)
            {
                _spriteFillCurrentSprite = barSpriteFillC;
            }
            else
            {
                if (p >= 0.50f)
                {
                    _spriteFillCurrentSprite = barSpriteFillB;
                }
                else
                {
                    if (p >= 0.25f)
                    {
                        _spriteFillCurrentSprite = barSpriteFillA;
                    }
                }
            }
        }

        // The partial sprite goes on the first unearned pip. Example: level 1 with progress 0.6 at
        // index 0 leaves bars[0] full, sets bars[1] to fill B and leaves bars[2] empty. At level 3
        // all pips are full and progress is not shown.
        if (skill.SkillLevel < 3)
        {
            bars[index * 3 + skill.SkillLevel ].sprite = _spriteFillCurrentSprite;
        }      
    }


}
