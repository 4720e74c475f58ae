/*
 * Describes a skill: its type, localized texts, and which task command types and buildings it
 * applies to. It checks whether a given task uses the skill.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "HellAssets/Data/Characters/CharacterSkill")]
public class CharacterSkill : ScriptableObject
{
    public enum SkillType
    {
        CONSTRUCTING,
        DIGGING,
        COOKING,
        RESEARCHING,
        CRAFTINGG,
        BARTENING
    }

    public int id;
    public string subTraitName;
    [Header("Description Building")] public ObjectLocalizedText usedSkillTextLocalization;
    public ObjectLocalizedText usedSkillName;
    public Sprite usedSprite;

    public SkillType type;
    public List<CommandType> commandTypes = new List<CommandType>();

    public int[] progressMax;

    public bool UseToSkillSum;

    public void initLocalization()
    {
        usedSkillTextLocalization.updateText();
        usedSkillName.updateText();
    }

    public virtual bool checkSkillUsedByTask(SimTask task)
    {
        // The skill applies when the task's map mark has one of the listed command types, or when
        // the construction the task uses names this skill as its buildingSkill.
        for (int i = 0; i < commandTypes.Count; i++)
        {
            if (task != null && task.mapMark != null && commandTypes[i] == task.mapMark.commandType)
                return true;
        }

        // Like the loop, this line checks task for null; constrToUse.construct must be non-null.
        if (task != null && task.constrToUse.construct.buildingSkill != null && task.constrToUse.construct.buildingSkill == this)
            return true;

        return false;
    }
}
