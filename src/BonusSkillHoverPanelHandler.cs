/*
 * Shows and hides a hover tooltip for one stored skill. setSkill stores the skill, and
 * onStartHover or onStartHoverSkill fill the tip window's title and description from the skill's
 * localized text, switch the window on and place it near a screen point. onEndHover switches it
 * off again. Both show methods return early until a skill has been set.
 */
using UnityEngine;

/// <summary>
/// A skill is hovered on the screen. This scripts handles description.
/// </summary>
public class BonusSkillHoverPanelHandler : MonoBehaviour
{
    public OnHoverTipWindow tipWindow;
    public Color tipWindoGreenColor = Color.green;
    public Color tipWindowRedColor = Color.red;
    public Color tipWindowTextColor = Color.grey;
    protected CharacterSkill characterSkill;

    public void onStartHover()
    {
        if (characterSkill == null)
        {
            return;
        }
        Vector2 pos = Input.mousePosition;
        // The title here is the skill's subTraitName in the plain text colour, while
        // onStartHoverSkill uses the skill's name in green.
        setTooltipForSkills(tipWindow, tipWindowRedColor, tipWindowTextColor, characterSkill);
        tipWindow.SetActive(true);
        // The offset puts the tip a little left of and above the cursor; on a 1920x1080 screen
        // getPercOffset(-0.015f, 0.015f) gives (-28.8, 16.2) pixels.
        setTapWindowPos(pos + getPercOffset(-0.015f, 0.015f));
    }
    public void onStartHoverSkill(Vector2 p)
    {
        CharacterSkill cs = characterSkill;
        if (cs == null)
        {
            return;
        }
        string localizedBonus = getDescriptionForSkill(cs);
    

        tipWindow.setTitle(cs.name, tipWindoGreenColor);
        tipWindow.setDesc(localizedBonus, tipWindowTextColor);
        tipWindow.resetParams();
        tipWindow.SetActive(true);
        setTapWindowPos(p + getPercOffset(-0.015f, 0.015f));
    }

    public void setSkill(CharacterSkill skill)
    {
        characterSkill = skill;
    }
    public void onEndHover()
    {
        tipWindow.SetActive(false);

    }

    void setTapWindowPos(Vector2 p)
    {
        tipWindow.setPosition(p);
    }
    
    public void setTooltipForSkills(OnHoverTipWindow tipWindow, Color traitColor, Color textColor, CharacterSkill skill)
    {
        string t = getDescriptionForSkill(skill);
        tipWindow.setTitle(skill.subTraitName, textColor);
        tipWindow.setDesc(t, textColor);
        tipWindow.resetParams();
    }

    string getDescriptionForSkill(CharacterSkill s)
    {
        if (s == null)
        {
            return null;
        }
        // The description comes from the skill's localization object through getText.
        return s.usedSkillTextLocalization.getText();
    }

    Vector2 getPercOffset(float xPerc, float yPerc)
    {
        return new Vector2(Screen.width * xPerc, Screen.height*yPerc);
    }

}
