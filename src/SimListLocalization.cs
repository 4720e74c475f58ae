/*
 * Re-applies localized text to the sim list's needs and skill dropdowns and to its table headers
 * whenever localizationEvent fires; the handler is registered in Start. Each dropdown caption is
 * rebuilt from the entry at that dropdown's current value. Text set through SetNeedsText and
 * SetSkillText therefore only holds until the next refresh.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SimListLocalization : MonoBehaviour
{
    [SerializeField]
    private TMP_Dropdown needsDropdown;
    [SerializeField]
    private TMP_Dropdown skillDropdown;
    [SerializeField]
    private CharacterSkill[] skillList;
    [SerializeField]
    private CharacterNeed[] characterNeeds;
    [SerializeField]
    private LocalizationEvent localizationEvent;

    [SerializeField]
    private SimListPanel _Panel;

    private void Awake()
    {
       
    }

    private void Start()
    {
        localizationEvent.registerEvent(updateLocalization);
    }

    private void updateLocalization()
    {
        updateDropdowns();
        foreach(ObjectLocalizedText element in _Panel.TableLocalizedHeaders)
        {
            element.updateText();
        }
    }

    private void updateStandardHeaderColumns()
    {
        
    }


    public void updateDropdowns()
    {
        // Columns 2 and 3 are the needs and skill columns. Option texts are refreshed either way,
        // but the panel's header for a column is rewritten only when that column is not the last
        // sorted one.
        if (_Panel.lastSortedColumn == 2)
        {
            updateNeedsTexts();

        }
        else
        {
            updateNeedsTexts();
            _Panel.updateHeader(2);
        }

        if(_Panel.lastSortedColumn == 3)
        {
            updateSkillTexts();
        }
        else
        {
            updateSkillTexts();
            _Panel.updateHeader(3);
        }
        
    }

    private void updateNeedsTexts()
    {
        List<string> _nameList = new List<string>();
        for (int i = 0; i < characterNeeds.Length; i++)
        {
            string name = characterNeeds[i].localizedName.getText();
            // Expects the dropdown to hold at least as many options as there are characterNeeds
            // entries.
            needsDropdown.options[i].text = name;
        }
        needsDropdown.captionText.text = characterNeeds[needsDropdown.value].localizedName.getText();

     }

    private void updateSkillTexts()
    {
        for (int i = 0; i < skillList.Length; i++)
        {
            string name = skillList[i].usedSkillName.getText();
            // Skills beyond the dropdown's option count are skipped.
            if(skillDropdown.options.Count > i)
            {
                skillDropdown.options[i].text = name;

            }
        }
        skillDropdown.captionText.text = skillList[skillDropdown.value].usedSkillName.getText();

    }

    public void SetNeedsText(string value)
    {
        needsDropdown.captionText.text = value;
    }

    public void SetSkillText(string value)
    {
        skillDropdown.captionText.text = value;
    }
}
