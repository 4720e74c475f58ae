/*
 * A unit of work for a simulated character, aimed at a map mark or a construction. It carries a
 * priority and subpriority that sort higher values first, and an optional skill chosen from its
 * target.
 */
using System;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;

public class SimTask : IComparable<SimTask>
{
    public int priority = 5;

    // this subpriority determines how important/high priority the task is, among those of same type (higher is preferred, as CompareSubPriorities sorts)
    public int subpriority = 5;
    public MapMark mapMark;
    public ConstructionObject constrToUse;

    public bool useSkill;
    public CharacterSkill.SkillType skill;

    /// <summary>
    /// Sorts descending by priority alone. Priority 8 against 5 gives -1, so List.Sort puts 8
    /// first, and equal priorities give 0 whatever their subpriority.
    /// </summary>
    public int CompareTo(SimTask obj)
    {
        if(priority > obj.priority)
        {
            return -1;
        }
        else if(priority < obj.priority)
        {
            return 1;
        }
        return 0;
    }

    public int CompareSubPriorities(SimTask obj)
    {
        if (subpriority > obj.subpriority)
        {
            return -1;
        }
        else if (subpriority < obj.subpriority)
        {
            return 1;
        }
        return 0;
    }

    public bool hasAvailableMapMark()
    {
        return mapMark != null && !mapMark.isAssignedOrUsed(false);
    }

    public bool hasAvailableConstructToUse()
    {
        return constrToUse != null && constrToUse.canBeUsed(true);
    }

    /// <summary>
    /// A usable construction is checked before the mark. If its product does not upgrade a skill,
    /// the mark is not consulted and useSkill ends false. A mark gives DIGGING for DIG,
    /// CONSTRUCTING for BUILD, and no skill for other commands.
    /// </summary>
    public void AssignSkill()
    {
        useSkill = true;

        if (hasAvailableConstructToUse())
        {
            var product = BaseConstructionPanel.getConstructionProductType(constrToUse.construct);
            if(product.UpgradeSkillProgress)
            {
                skill = product.UpgradeSkillType;
                return;
            }
        }
        else if (hasAvailableMapMark())
        {
            if (mapMark.commandType == CommandType.DIG)
            {
                skill = CharacterSkill.SkillType.DIGGING;
                return;
            }
            else if(mapMark.commandType == CommandType.BUILD)
            {
                skill = CharacterSkill.SkillType.CONSTRUCTING;
                return;
            }
        }

        useSkill = false;
    }

    /// <summary>
    /// Measures from the construction if one is set, otherwise from the mark, without checking
    /// availability. It throws when neither is set.
    /// </summary>
    public float getDistanceTo(Vector2 point)
    {
        if (constrToUse != null)
        {
            return Vector2.Distance(constrToUse.pos, point);
        }
        else if(mapMark != null)
        {
            return Vector2.Distance(mapMark.pos, point);
        }

        throw new Exception("Can't find distance position for measur task distance");
    }
}
