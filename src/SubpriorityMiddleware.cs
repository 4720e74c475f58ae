/*
 * Matches characters to tasks across several frames. doTask hands off to the tasks controller, and
 * SubpriorityRoutine does the matching. It gathers free characters plus those busy with quick
 * actions into chars, and first tries to fill one construction waiting slot. Otherwise it walks
 * priority levels from the highest down to 0, filling a shared character-by-task matrix with path
 * lengths and skill weights, turning them into scores and greedily assigning the lowest-scoring
 * pairs. It yields WaitForEndOfFrame between stages and every 31 path queries, and marks
 * IsFinished when done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;
using Debug = UnityEngine.Debug;

[CreateAssetMenu(menuName = "HellAssets/TaskControl/SubpriorityMiddleware")]
public class SubpriorityMiddleware : TaskMiddleware
{
    /// <summary>
    /// One candidate pairing: Task and Char index sortedPriorityTasks and chars for the current
    /// level, and Value is its score, where lower means better.
    /// </summary>
    private class TaskSimItem
    {
        public int Task;
        public int Char;
        public float Value;
    }

    /// <summary>
    /// Grids indexed [character, task]; -1 marks a pair that cannot be used in the current level.
    /// </summary>
    public class MatrixData
    {
        public float[,] Values;
        public float[,] Distances;
        public float[,] Estimates;
        public float[,] SkillValue;
        public bool[,] Checked;
        public string[] Sims;
        public int[] x;
        public int[] y;
    }

    public static List<MatrixData> LastMatrix;
    public static MatrixData lastMatrix;
    public static int lastTasksCount = 0;

    /// <summary>
    /// Working set of characters for one run; only the first charsC entries are read, and later
    /// entries keep stale references.
    /// </summary>
    private Character[] chars = new Character[51];
    private WaitForEndOfFrame _wait = new WaitForEndOfFrame();
    /// <summary>
    /// Task columns already taken or reserved in the current level; cleared at the start of each
    /// level's assignment.
    /// </summary>
    private List<int> _lockedTasks = new List<int>();
    /// <summary>
    /// Characters busy with a quick action; they are scored like the others but only ever reserve a
    /// task, never receive one.
    /// </summary>
    private List<Character> _charsToWait = new List<Character>();

    /// <summary>
    /// Characters assigned in this run; cleared once per run, so a character given a task at a
    /// higher level is skipped at every lower one.
    /// </summary>
    private List<int> _lockedCharacters = new List<int>();

    /// <summary>
    /// Target cells for the task being scored, pointing either at the shared
    /// PriorityCommand.pointsOfInterest list or at a fresh one-element list.
    /// </summary>
    private List<Vector2Int> _pointsToCheck = new List<Vector2Int>();

    private List<TaskSimItem> _taskSimItemList = new List<TaskSimItem>();

    /// <summary>
    /// Static, so all instances share one matrix; it grows to the largest character and task counts
    /// seen and never shrinks, and the two counters hold its current size.
    /// </summary>
    private static MatrixData _MatrixData;
    private static int _MatrixDataLastCh = 0;
    private static int _MatrixDataLastT = 0;

    private int charsC;

    public IEnumerator SubpriorityRoutine(TasksController tasksController)
    {
        // Reset before the first yield so IsFinished reads false for the whole run.
        ResetData();

        yield return _wait;

        AddWaitingCharacters();

        charsC = 0;
        for (int i = 0; i < tasksController.todoChars.Count; i++)
        {
            // Skips null or destroyed entries through Unity's object truth test.
            if (!tasksController.todoChars[i])
                continue;

            var isInLimbo = tasksController.todoChars[i].IsInLimbo;
            var returnToConstruction =
                tasksController.todoChars[i].stateController.currentReturnToConstruction != null;
            
            // A character returning to a construction stays out of matching only while that
            // construction is a torture building or has enough resources, and a path to it exists;
            // otherwise the character is treated as free.
            if (returnToConstruction)
            {
                var constructionObject = tasksController.todoChars[i].stateController.currentReturnToConstruction;
                if ((constructionObject.construct.role == BaseConstruction.BuildingRole.TORTURE ||
                     constructionObject.isEnoughResourcesToUseConstruction()) &&
                    tasksController.todoChars[i].stateController.tryFindPath(
                        tasksController.todoChars[i].stateController.CurrentMapPosition,
                        tasksController.todoChars[i].stateController.currentReturnToConstruction.pos) !=
                    null) continue;

                returnToConstruction = false;
            }

            if (returnToConstruction || isInLimbo)
                continue;

            chars[charsC] = tasksController.todoChars[i];
            charsC++;
        }
        
        for (int i = 0; i < _charsToWait.Count; i++)
        {
            // Waiting characters fill whatever capacity is left after the free ones.
            if(charsC < chars.Length)
                chars[charsC++] = _charsToWait[i];
        }

        yield return _wait;

        // Filling a waiting slot ends the run at once: the first slot that finds a character gets
        // it, and this time no task matrix is built and OnMatrixCalculated is not called.
        if (tasksController.WaitingSlots.Count > 0)
        {
            for (int i = 0; i < tasksController.WaitingSlots.Count; i++)
            {
                var slot = tasksController.WaitingSlots[i];
                var ch = GetBestCharForWaitingSlot(slot, charsC);
                
                if (ch != null)
                {
                    ch.stateController.CharUseIndex = slot.index;
                    GlobalDataContainer.It.charsMgr.useConstruction(slot.construction, ch, slot.index);
                    IsFinished = true;

                    yield break;
                }
            }
        }

        if (tasksController.simTasks.Count == 0)
        {
            tasksController.OnMatrixCalculated();

            IsFinished = true;
            yield break;
        }

        yield return _wait;

        _lockedCharacters.Clear();
        _pointsToCheck.Clear();
        
        // Levels run from the highest priority down to 0 inclusive, so urgent tasks see every
        // character first.
        var maxSubPriorityF = tasksController.simTasksMaxPriority;
        for (int sP = maxSubPriorityF; sP >= 0; sP--)
        {
            // The returned list is the shared static one, sorted by subpriority; its index is the
            // task column and also the rank used in the score.
            var sortedPriorityTasks = getPriorityTasksReworked(tasksController.simTasks, sP);
            if (sortedPriorityTasks.Count == 0)
                continue;

            // The matrix is rebuilt only when this level needs more rows or columns than it has,
            // for example 12 characters against a 10-row matrix.
            var recalculate =
                charsC > _MatrixDataLastCh ||
                sortedPriorityTasks.Count > _MatrixDataLastT;

            if (_MatrixData == null || recalculate)
            {
                RecreateMatrixData(sortedPriorityTasks);

                yield return _wait;
            }

            for (int i = 0; i < charsC; i++)
            {
                // Characters not available at this level get -1 everywhere. A waiting character
                // holding a command lands here too, yet the scoring loop still scores it, and its
                // -1 estimates never prune any task.
                if (chars[i] == null || chars[i].stateController.isInLimbo ||
                    chars[i].stateController.CurrentConstruction != null ||
                    chars[i].stateController.currentCommand != null)
                {
                    for (int j = 0; j < sortedPriorityTasks.Count; j++)
                    {
                        _MatrixData.Distances[i, j] = -1f;
                        _MatrixData.Estimates[i, j] = -1f;
                        _MatrixData.SkillValue[i, j] = -1f;
                        _MatrixData.Values[i, j] = -1f;
                    }

                    continue;
                }

                for (int j = 0; j < sortedPriorityTasks.Count; j++)
                {
                    if (sortedPriorityTasks[j].hasAvailableMapMark())
                    {
                        // Straight-line distance, compared below against the best path length to
                        // skip path searches; construction tasks get -1 and are never skipped this
                        // way.
                        _MatrixData.Estimates[i, j] =
                            Vector2.Distance(chars[i].stateController.CurrentMapPosition,
                                sortedPriorityTasks[j].mapMark.pos);
                    }
                    else
                    {
                        _MatrixData.Estimates[i, j] = -1f;
                    }
                }
            }

            yield return _wait;

            float maxD = 0f;
            for (int chIndex = 0; chIndex < charsC; chIndex++)
            {
                if (chars[chIndex] == null || chars[chIndex].stateController.isInLimbo ||
                    chars[chIndex].stateController.CurrentConstruction != null ||
                    (chars[chIndex].stateController.currentCommand != null && !_charsToWait.Contains(chars[chIndex])))
                    continue;

                var anyTaskValid = false;
                
                Character character = chars[chIndex];
                // Starts at 1000 and is not reset between tasks, so the distance stored for a task
                // is the shortest path found over it and every earlier task of this character.
                float currentBestDistance = 1000;

                var anySkill = character.modifiers.Skills.HasAnySkillPrio();
                
                for (int taskIndex = 0; taskIndex < sortedPriorityTasks.Count; taskIndex++)
                {
                    SimTask task = sortedPriorityTasks[taskIndex];

                    PriorityCommand.CANUSE canUse = PriorityCommand.CANUSE.NO;
                    _MatrixData.Values[chIndex, taskIndex] = float.MaxValue;
                    
                    // When the best path so far is no longer than this task's straight-line
                    // estimate, the task is skipped as too far.
                    if (currentBestDistance <= _MatrixData.Estimates[chIndex, taskIndex])
                    {
                        _MatrixData.Distances[chIndex, taskIndex] = -1f;
                        continue;
                    }

                    if (task.hasAvailableMapMark())
                    {
                        if (task.mapMark.assignedCommand != null && character != null)
                        {
                            canUse = task.mapMark.assignedCommand.canBeExecutedFor(character);
                            // pointsOfInterest is taken from canBeExecutedFor as a side result, so
                            // it must be read right after that call; construction tasks check the
                            // construction position.
                            _pointsToCheck = PriorityCommand.pointsOfInterest;
                        }
                    }
                    else if (task.hasAvailableConstructToUse())
                    {
                        bool canWork = character.cenWorkAs(task.constrToUse.construct.role);
                        _pointsToCheck = new List<Vector2Int> { Vector2Int.RoundToInt(task.constrToUse.pos) };
                        canUse = canWork ? PriorityCommand.CANUSE.YES : PriorityCommand.CANUSE.NO;
                    }

                    bool checkSkill = task.useSkill;
                    // Skill weighting applies only when the task uses a skill and at least one
                    // gathered character has priority on it; otherwise every character gets weight
                    // 1 here.
                    if (checkSkill)
                    {
                        bool isPrioOnSkill = false;
                        
                        for (int i = 0; i < charsC; i++)
                        {
                            if (chars[i].modifiers.Skills.findSkillOfType(task.skill).Prio)
                            {
                                isPrioOnSkill = true;
                            }
                        }

                        if (isPrioOnSkill == false)
                        {
                            checkSkill = false;
                        }
                    }
                    
                    var skillPrio = checkSkill ? character.modifiers.Skills.findSkillOfType(task.skill).Prio : true;
                    // Score multiplier: 1 with priority on the task's skill or when skill is
                    // ignored, 10 for a character specialised in another skill, and 3 for one with
                    // no priority at all; a higher value pushes the pair later.
                    _MatrixData.SkillValue[chIndex, taskIndex] = skillPrio ? 1 : anySkill ? 10 : 3;

                    if (canUse == PriorityCommand.CANUSE.YES)
                    {
                        anyTaskValid = true;

                        var charPos = (Vector2) character.transform.position;

                        for (int pI = 0; pI < _pointsToCheck.Count; pI++)
                        {

                            _iterator++;

                            // _iterator counts path queries across the whole run and yields a
                            // frame on every 31st query, before running it.
                            if (_iterator > 30)
                            {
                                _iterator = 0;
                                yield return _wait;
                            }
                            
                            // Bounds are checked again after the yield, as the shared points list
                            // may have changed while waiting.
                            if (pI >= _pointsToCheck.Count)
                                break;
                            
                            int l = character.stateController.tryFindPathLength(
                                character.stateController.CurrentMapPosition,
                                _pointsToCheck[pI]
                            );

                            // Negative lengths mean no path and are ignored.
                            if (l < currentBestDistance && l >= 0)
                            {
                                currentBestDistance = l;
                            }
                        }

                        var potentialD = currentBestDistance;
                        // Clamped to at least 1; maxD keeps the largest value across all
                        // characters of the level for normalising.
                        if (potentialD < 1)
                            potentialD = 1;

                        if (potentialD > maxD)
                            maxD = potentialD;

                        _MatrixData.Distances[chIndex, taskIndex] = potentialD;
                    }
                    else
                    {
                        _MatrixData.Distances[chIndex, taskIndex] = -1f;
                    }
                }

                if (anyTaskValid)
                {
                    // Any usable task at this level clears the CantWalkToTask flag, which
                    // PriorityDistanceSkillMiddleware can set.
                    chars[chIndex].CantWalkToTask = false;
                }
            }

            // Here by indexes characters and ch indexes tasks; pairs without a distance are marked
            // -1 and left out of matching.
            for (int by = 0; by < charsC; by++)
            {
                for (int ch = 0; ch < sortedPriorityTasks.Count; ch++)
                {
                    if (_MatrixData.Distances[by, ch] == -1f)
                    {
                        _MatrixData.Values[by, ch] = -1f;
                        continue;
                    }
                    
                    CalculateTaskValue(sortedPriorityTasks, maxD, by, ch);
                }
            }

            MatrixData matrix = _MatrixData;

            yield return _wait;

            _taskSimItemList.Clear();

            // Candidates are every nonnegative score of a character still without a command or
            // construction.
            for (int i = 0; i < charsC; i++)
            {
                if (chars[i] == null) continue;
                if (chars[i].stateController.currentCommand != null) continue;
                if (chars[i].stateController.CurrentConstruction != null) continue;

                for (int j = 0; j < sortedPriorityTasks.Count; j++)
                {
                    if (matrix.Values[i, j] >= 0)
                    {
                        _taskSimItemList.Add(new TaskSimItem()
                        {
                            Task = j,
                            Char = i,
                            Value = matrix.Values[i, j]
                        });
                    }
                }
            }
            
            yield return _wait;

            // Sorted ascending by score, so the best pairs are handled first; List.Sort is
            // unstable, so equal scores come in no fixed order.
            _taskSimItemList.Sort((x, y) => (x.Value < y.Value) ? -1 : ((x.Value == y.Value) ? 0 : 1));

            _lockedTasks.Clear();
            for (int i = 0; i < _taskSimItemList.Count; i++)
            {
                var task = _taskSimItemList[i].Task;
                var ch = _taskSimItemList[i].Char;

                // Each task goes once per level and each character once per run.
                if (_lockedTasks.Contains(task)) continue;
                if (_lockedCharacters.Contains(ch)) continue;

                // A waiting character only locks the task, with no assignment, when every other
                // free character scores at least twice its own for that task; otherwise the task
                // stays open.
                if (_charsToWait.Contains(chars[ch]))
                {
                    var ok = true;
                    // Only candidates from this position on are compared, that is, equally or
                    // worse scored ones. For example, an own score of 50 against another
                    // character's 90 leaves the task open, while against 120 it reserves the task.
                    for (int j = i; j < _taskSimItemList.Count; j++)
                    {
                        if (_lockedCharacters.Contains(_taskSimItemList[j].Char)) continue;
                        if (_taskSimItemList[j].Task != task) continue;
                        if (_taskSimItemList[j].Char == ch) continue;

                        if (_taskSimItemList[j].Value < 2f * _taskSimItemList[i].Value)
                        {
                            ok = false;
                            break;
                        }
                    }

                    if (ok)
                    {
                        _lockedTasks.Add(task);
                    }
                }
                else
                {
                    // Free characters take the pair outright, locking both the task and the
                    // character.
                    tasksController.assignTaskToCharacter(sortedPriorityTasks[task], chars[ch]);

                    _lockedCharacters.Add(ch);
                    _lockedTasks.Add(task);
                }
            }
        }

        // Reached after the last level; sets IsFinished before notifying the controller.
        IsFinished = true;
        tasksController.OnMatrixCalculated();
    }

    static void CalculateTaskValue(List<SimTask> sortedPriorityTasks, float maxD, int chIndex, int taskIndex)
    {
        // Score = 100 * SkillValue * (s*d + 1.1*d + s), with s the task's rank over the level's
        // count and d the path length over maxD. For example, rank 1 of 4 with path 10 and maxD 20
        // gives s 0.25 and d 0.5, for a score of 92.5, or 925 with weight 10.
        var subprio1 = (float) taskIndex / sortedPriorityTasks.Count;
        var dist = _MatrixData.Distances[chIndex, taskIndex] / maxD;
        var fDistance = (subprio1 - 0.2f) * dist + dist*0.3f + (subprio1 + dist);
        fDistance *= 100;
        fDistance *= _MatrixData.SkillValue[chIndex, taskIndex];

        // The floor keeps every computed score above zero, so it stays apart from the -1 marker
        // and counts as a candidate.
        if (fDistance < 0.01f)
            fDistance = 0.01f;

        _MatrixData.Values[chIndex, taskIndex] = fDistance;
    }

    void RecreateMatrixData(List<SimTask> sortedPriorityTasks)
    {
        // Each dimension becomes the larger of the current need and the previous size; the arrays
        // are new, so earlier values are dropped and start at zero.
        _MatrixData = new MatrixData();

        var maxCh = charsC > _MatrixDataLastCh ? charsC : _MatrixDataLastCh;
        var maxT = sortedPriorityTasks.Count > _MatrixDataLastT ? sortedPriorityTasks.Count : _MatrixDataLastT;
        
        _MatrixData.Values = new float[maxCh, maxT];
        _MatrixData.SkillValue = new float[maxCh, maxT];
        _MatrixData.Distances = new float[maxCh, maxT];
        _MatrixData.Estimates = new float[maxCh, maxT];

        _MatrixDataLastCh = maxCh;
        _MatrixDataLastT = maxT;
    }

    void AddWaitingCharacters()
    {
        foreach (var ch in GlobalDataContainer.It.charsMgr.characters)
        {
            if (ch && ch.stateController.IsDoingSomethingQuick())
            {
                _charsToWait.Add(ch);
            }
        }
    }
    void ResetData()
    {
        IsFinished = false;
        _charsToWait.Clear();
        // The path-query counter restarts so that the first yield comes at the 31st query of this
        // run.
        _iterator = 0;
    }
    int _iterator;

    public override bool doTask(TasksController tasksController)
    {
        // This step only calls the controller's subpriority handler and reports true.
        tasksController.HandleSubpriorityTasks();

        return true;
    }

    /// <summary>
    /// Rejects characters already using something, already in this slot, blocked by needs for
    /// torture, busy in their current slot, or not allowed to work in the slot's role.
    /// </summary>
    private bool IsCharValidForWaitingSlot(Character ch, ConstructionObject.CharUsingConstruct slot)
    {
        if (ch.stateController.currentState.cmdType == CommandType.USE)
            return false;

        if (slot.construction.getUserSlotIndex(ch.stateController) != -1)
            return false;

        if (slot.construction.construct.role == BaseConstruction.BuildingRole.TORTURE &&
            ch.needsControl.isWorkingBlockedByNeeds())
            return false;

        ConstructionObject constructUsedCh = ch.stateController.constructionOccupiedUsedForTaskControlller;

        if (constructUsedCh != null)
        {
            // A character already in a slot elsewhere counts as free only if that slot is in none
            // of the waiting-for-resources, break or working states.
            int chIndex = constructUsedCh.getUserSlotIndex(ch.stateController);
            ConstructionObject.CharUsingConstruct chSlot = constructUsedCh.getUserAtSlot(chIndex);

            if (chSlot.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForResources ||
                chSlot.slotState == ConstructionObject.CharUsingConstruct.State.Break ||
                chSlot.slotState == ConstructionObject.CharUsingConstruct.State.Working)
            {
                return false;
            }
        }

        if (!ch.cenWorkAs(slot.construction.construct.role))
            return false;

        return true;
    }

    private Character GetBestCharForWaitingSlot(ConstructionObject.CharUsingConstruct slot, int charsC)
    {
        Character ch = null;

        // A product type with upgrade skill progress marks a builder slot, whose skill then
        // decides the first tier.
        var typ = BaseConstructionPanel.getConstructionProductType(slot.construction.construct);
        bool isBuilder = false;
        CharacterSkill.SkillType builderSkillType = CharacterSkill.SkillType.DIGGING;

        if (typ.UpgradeSkillProgress)
        {
            isBuilder = true;
            builderSkillType = typ.UpgradeSkillType;
        }

        List<Character>[] lists;

        // Builder tiers: tier 0 has priority on the upgrade skill, tier 1 has no priority at all,
        // and tier 2 specialises in another skill.
        if (isBuilder)
        {
            lists = new List<Character>[3];
            for (int l = 0; l < lists.Length; l++)
            {
                lists[l] = new List<Character>();
            }

            for (int i = 0; i < charsC; i++)
            {
                if (IsCharValidForWaitingSlot(chars[i], slot))
                {
                    if (chars[i].modifiers.Skills.findSkillOfType(builderSkillType).Prio)
                    {
                        lists[0].Add(chars[i]);
                    }
                    else if (chars[i].modifiers.Skills.HasAnySkillPrio())
                    {
                        lists[2].Add(chars[i]);
                    }
                    else
                    {
                        lists[1].Add(chars[i]);
                    }
                }
            }
        }
        else
        {
            // Other slots prefer characters without any skill priority, then those with one.
            lists = new List<Character>[2];
            for (int l = 0; l < lists.Length; l++)
            {
                lists[l] = new List<Character>();
            }

            for (int i = 0; i < charsC; i++)
            {
                if (IsCharValidForWaitingSlot(chars[i], slot))
                {
                    if (chars[i].modifiers.Skills.HasAnySkillPrio())
                    {
                        lists[1].Add(chars[i]);
                    }
                    else
                    {
                        lists[0].Add(chars[i]);
                    }
                }
            }
        }

        // Tiers are tried in order; within a tier the shortest found path wins, and the first tier
        // with any reachable character decides. For example, a tier-1 character 3 steps away beats
        // a tier-2 one at 1 step.
        for (var j = 0; j < lists.Length; j++)
        {
            int minDistance = int.MaxValue;
            for (int i = 0; i < lists[j].Count; i++)
            {
                List<Vector2> path = lists[j][i].stateController.tryFindPath(
                    lists[j][i].stateController.CurrentMapPosition, slot.construction.pos);
                if (path != null && path.Count < minDistance)
                {
                    ch = lists[j][i];
                    minDistance = path.Count;
                }
            }

            if (ch != null)
            {
                break;
            }
        }

        return ch;
    }

    private static List<SimTask> taskList = new List<SimTask>();
    /// <summary>
    /// Fills and returns one static list shared by all callers, so the result is valid only until
    /// the next call; tasks are ordered by CompareSubPriorities.
    /// </summary>
    private static List<SimTask> getPriorityTasksReworked(List<SimTask> tasks, int priority)
    {
        taskList.Clear();

        for (int i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].priority == priority)
            {
                taskList.Add(tasks[i]);
            }
        }

        taskList.Sort((a, b) => a.CompareSubPriorities(b));
        return taskList;
    }
}
