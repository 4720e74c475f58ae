using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/TaskControl/PriorityDistanceSkillMiddleware")]
public class PriorityDistanceSkillMiddleware : TaskMiddleware
{
    /// <summary>
    /// Search radii in map units, tried in array order, so the nearer ring gets the first
    /// assignment.
    /// </summary>
    public int[] distances = new int[]{5, 10, 15};
    /// <summary>
    /// Both caches are reused between calls to avoid allocation; findTasksForDistance returns
    /// findTaskCache itself, so its result is only valid until the next call.
    /// </summary>
    private List<SimTask> priorityCache = new List<SimTask>();
    private List<SimTask> findTaskCache = new List<SimTask>();

    public override bool doTask(TasksController tasksController)
    {
        for (var priority = 10; priority > 0; priority--)
        {
            // Checked at every level so the loop stops once the controller's task list is empty.
            if (tasksController.simTasks.Count == 0)
                return true;

            priorityCache.Clear();
            foreach (var task in tasksController.simTasks)
            {
                if (task.priority == priority)
                    priorityCache.Add(task);
            }

            if(priorityCache.Count > 0)
                checkTaskAndAssignByDistance(tasksController, priorityCache);
        }

        return true;
    }

    private void checkTaskAndAssignByDistance(TasksController tasksController, List<SimTask> tasks)
    {
        for (int i = 0; i < distances.Length; i++)
        {
            var distance = distances[i];
            // Each radius makes at most one assignment, so a level gives out at most
            // distances.Length tasks per call.
            assignTaskByDistanceSkill(tasksController, tasks, distance);
        }
    }
    
    private void assignTaskByDistanceSkill(TasksController tasksController, List<SimTask> tasks, float distance)
    {
        foreach (var ch in tasksController.todoChars)
        {
            var checkedTasks = findTasksForDistance(tasks, ch, distance);
            if (checkedTasks.Count > 0)
            {
                var t = getTaskBySkill(checkedTasks, ch) ?? getClosestTask(checkedTasks, ch);
                tasks.Remove(t);
                tasksController.assignTaskToCharacter(t, ch);
                // Returns after the first character with a match, leaving other characters for the
                // next radius or level.
                return;
            }
        }
    }

    
    #region SkipTasks
    private bool canWalkTo(ConstructionObject construction, Character character)
    {
        // Asks a walk command built from the construction's use positions whether this character
        // could execute it.
        var points = construction.construct.getWalkForUseConstructionPositions(construction.pos);
        var command = new Command_WalkToConstruct
        {
            points = points
        };
        return command.canBeExecutedFor(character) == PriorityCommand.CANUSE.YES;
    }
    #endregion

    [CanBeNull]
    static SimTask getClosestTask(List<SimTask> tasks, Character character)
    {
        SimTask task = null;
        // The strict comparison keeps the earlier task on ties; the result is null only if no
        // distance is below the 1e9 start.
        var dist = 1000000000f;
        var pos = (Vector2)character.transform.position;
        
        foreach (var t in tasks)
        {
            var newDist = t.getDistanceTo(pos);
            if (dist > newDist)
            {
                dist = newDist;
                task = t;
            }
        }

        return task;
    }

    static SimTask findAnyTaskBySkill(List<SimTask> tasks, int buildingSkillId)
    {
        foreach (var t in tasks)
        {
            if(t.constrToUse != null && t.constrToUse.construct.buildingSkill != null && t.constrToUse.construct.buildingSkill.id == buildingSkillId)
                return t;
        }
        return null;
    }
    
    static SimTask findAnyTaskByCommandType(List<SimTask> tasks, List<CommandType> commandTypes)
    {
        foreach (var t in tasks)
        {
            if(t.constrToUse == null && commandTypes.Contains(t.mapMark.commandType))
                return t;
        }
        return null;
    }

    SimTask getTaskBySkill(List<SimTask> tasks, Character ch)
    {
        SimTask found = null;
        
        var minLevelFound = -1;
        var skillFound = false;
        
        var skills = ch.modifiers.getSkills();
        for (int i = 0; i < skills.usedSkills.Length; i++)
        {
            var skill = skills.usedSkills[i];
            var skillLevel = skills.usedSkills[i].GetSkillLevel();
            
            // Skips unlearned skills and any skill not above the best level recorded, so a later,
            // higher skill overrides an earlier match.
            if (skillLevel <= 0 || skillLevel <= minLevelFound) continue;
            
            for (int j = 0; j < tasks.Count; j++)
            {
                // Only construction tasks can be chosen by skill; for each skill, the first
                // matching task in list order is taken.
                if (tasks[j].constrToUse != null && skill.Skill.checkSkillUsedByTask(tasks[j]))
                {
                    found = tasks[j];
                    minLevelFound = skill.SkillLevel;

                    _ = $"task by skill: {skill.Skill}";
                    skillFound = true;
                    break;
                }
            }
        }
        return found;
    }

    List<SimTask> findTasksForDistance( List<SimTask> tasks, Character character, float distance)
    {
        var pos = (Vector2)character.transformCached.position;

        findTaskCache.Clear();
        var foundNotAvailable = false;
        foreach (var task in tasks)
        {
            if (task.hasAvailableMapMark())
            {
                // Squared lengths are compared to avoid a square root; a radius of 5 accepts tasks
                // within squared distance 25.
                if ((task.mapMark.pos - pos).sqrMagnitude <= distance * distance)
                {
                    if (task.mapMark.assignedCommand != null)
                    {
                        var canExecute = task.mapMark.assignedCommand.canBeExecutedFor(character);
                        if (canExecute == PriorityCommand.CANUSE.YES)
                        {
                            findTaskCache.Add(task);
                            continue;
                        }
                        // CANT_GO marks the task as out of reach; other refusals simply leave the
                        // task out.
                        if (canExecute == PriorityCommand.CANUSE.CANT_GO)
                        {
                            foundNotAvailable = true;
                            continue;
                        }
                    }
                }
            }
            else if (task.hasAvailableConstructToUse())
            {
                // A construction task needs the character's role permission before distance and
                // walkability are checked.
                if (character.cenWorkAs(task.constrToUse.construct.role))
                {
                    if ((task.constrToUse.pos - pos).sqrMagnitude <=
                        distance * distance)
                    {
                        if (canWalkTo(task.constrToUse, character))
                            findTaskCache.Add(task);
                        else
                        {
                            foundNotAvailable = true;
                        }
                    }    
                }
            }
        }
        
        // The character is flagged as unable to reach tasks only when something in range was
        // unreachable and nothing usable was found.
        if(foundNotAvailable && findTaskCache.Count == 0)
            character.CantWalkToTask = true;
        
        return findTaskCache;
    }
}
