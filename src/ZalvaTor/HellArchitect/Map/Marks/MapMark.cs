/*
 * Models per-cell command marks and how they are grouped and drawn. A MapMark ties a grid position
 * to a PriorityCommand and to the StateController running it. It shows its state through a
 * SpriteRenderer whose sprite and colour MarksSpriteContainer looks up by command type, visual
 * state and sub-type. MapMarkGroupController maps a root mark to its member marks: state changes
 * on a root are copied to its members, assignment and erasure are redirected to the root, and
 * resetting a root also resets and ungroups its members. A mark subscribes to its command's state
 * callback so it can switch to InProgress.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;

namespace ZalvaTor.HellArchitect.Map.Marks
{
    [System.Serializable]
    public class MapMark
    {
        public MarkState markState;

        public CommandType commandType;
        public MarksSpriteContainer.MarkVisualState visualState;
        public int subType = 0;

        /// <summary>
        /// Defaults to 5 and resetMark restores 5; assignCommand overwrites it with the command's
        /// priority.
        /// </summary>
        public int priority = 5;

        /// <summary>
        /// Null until assignCommand runs; assignPlayer does nothing while it is null.
        /// </summary>
        public PriorityCommand assignedCommand;

        public StateController assignedStateController;

        public MapMarksController controller;

        public Vector2 pos;
        public int index;

        public bool isLocked = false;

        /// <summary>
        /// Scratch list reused by resetMark to snapshot group members before resetting them.
        /// </summary>
        List<MapMark> _marks = new List<MapMark>();

        [System.Serializable]
        public enum MarkState
        {
            Empty,
            Assigned,
            InProgress,
            Waiting
        }

        public SpriteRenderer spriteRenderer;

        #region MarkState
        public bool isEmpty()
        {
            return markState == MarkState.Empty;
        }

        /// <summary>
        /// Both modes give the same answer: true for Empty, Assigned and InProgress, false only for
        /// Waiting.
        /// </summary>
        public bool isAssignedOrUsed(bool checkForCorrect = false)
        {
            if (checkForCorrect == false)
            {
                return !(markState == MarkState.Waiting);
            }
            else
            {
                if (markState != MarkState.Waiting)
                {
                    assignedStateController?.commands.Contains(assignedCommand);
                    return true;
                }

                return false;
            }
        }
        #endregion

        /// <summary>
        /// Repeats the sprite and colour lookup with the stored values, so the result reflects the
        /// current subType and sprite container.
        /// </summary>
        public void refreshMarkState()
        {
            setMarkState(markState, commandType, visualState);
        }

        /// <summary>
        /// Stores the visual state and looks up its sprite and colour; if no container entry
        /// matches the command type and subType, the sprite is null and the colour white.
        /// </summary>
        public void setMarkState(MarkState state, CommandType commandType, MarksSpriteContainer.MarkVisualState visualState)
        {
            this.visualState = visualState;
            Sprite sp = controller.spritesContainer.getSprite(commandType, visualState, subType);
            Color color = controller.spritesContainer.getColor(commandType, visualState, subType);
            setMarkState(state, sp, color);

        }

        /// <summary>
        /// Applies the state to this mark, then to the members of the group this mark roots.
        /// Members receive the same sprite, but their colour falls back to white because no colour
        /// is passed on.
        /// </summary>
        void setMarkState(MarkState state_, Sprite stateSprite, Color? c = null)
        {
            markState = state_;
            spriteRenderer.sprite = stateSprite;
            spriteRenderer.color = c ?? Color.white;

            foreach (var mark in controller.groupController.groupMembers(this))
            {
                mark.setMarkState(state_, stateSprite);
            }
        }

        /// <summary>
        /// Only unfinished results in the NEW or WORKING state switch the mark to InProgress;
        /// any other result leaves the mark unchanged.
        /// </summary>
        public void onCommandListen(CommandResult res, bool finished)
        {
            if (finished == false)
            {
                if (res == CommandResult.NEW || res == CommandResult.WORKING)
                {
                    Sprite sp = controller.spritesContainer.getSprite(commandType, MarksSpriteContainer.MarkVisualState.InWork, subType);
                    Color color = controller.spritesContainer.getColor(commandType, MarksSpriteContainer.MarkVisualState.InWork, subType);
                    // Only markState and the sprite change here; the visualState field keeps its
                    // earlier value, so a later refreshMarkState goes back to that visual state.
                    setMarkState(MarkState.InProgress, sp, color);
                }
            }

        }

        /// <summary>
        /// Links command and state controller in both directions and queues the command on the
        /// controller without forcing its init.
        /// </summary>
        public void assignPlayer(StateController playerControler)
        {
            if (assignedCommand == null) return;

            assignedStateController = playerControler;
            assignedCommand.setStateControl(playerControler);
            playerControler.addCommand(assignedCommand, false, forceInit: false);
        }

        /// <summary>
        /// Requires a state controller to be assigned; cancels the command on it before dropping
        /// the reference.
        /// </summary>
        public void erasePlayer()
        {
            assignedStateController.cancelCommand(assignedCommand);
            assignedStateController = null;
        }

        /// <summary>
        /// Subscribes onCommandListen to the command's state changes, stores this mark's flat index
        /// on the command, and resets subType to 0 so sprite lookups use the base variant.
        /// </summary>
        public void assignCommand(PriorityCommand command_)
        {
            assignedCommand = command_;
            assignedCommand.addDelegate(new PriorityCommand.onCommandState(onCommandListen));
            assignedCommand.markIndex = index;
            priority = command_.Priority;
            subType = 0;

        }

        public void setMarkType(CommandType comType)
        {
            commandType = comType;
        }

        /// <summary>
        /// controller must already be set, because the Empty state with no sprite is applied
        /// through the private setMarkState, which reads controller.groupController.
        /// </summary>
        public void initMark(Vector2 pos_, int index_, SpriteRenderer sprRenderer)
        {
            spriteRenderer = sprRenderer;
            pos = pos_;
            index = index_;
            setMarkState(MarkState.Empty, null);
        }

        public void resetMark()
        {
            if (assignedCommand != null)
            {
                // Removing with a freshly created delegate works because C# delegate equality
                // compares the target object and the method.
                assignedCommand.removeDelegate(new PriorityCommand.onCommandState(onCommandListen));
                assignedCommand = null;
            }
            markState = MarkState.Empty;
            spriteRenderer.sprite = null;
            assignedStateController = null;
            isLocked = false;
            priority = 5;

            // First leaves any group this mark belongs to as a member; then its own members are
            // handled as a root.
            controller.groupController.removeFromGroup(this);
            // groupMembers returns the live set, and each member's resetMark removes itself from
            // that set, so the set is copied before the members are reset.
            _marks.Clear();

            foreach (var mark in controller.groupController.groupMembers(this))
            {
                _marks.Add(mark);
            }

            for (int i = _marks.Count - 1; i >= 0; i--)
            {
                _marks[i].resetMark();
            }

            // Runs only after the members are reset, so the root's group entry is dropped once it
            // is empty.
            controller.groupController.removeGroupMembers(this);
        }

        /// <summary>
        /// A grouped mark is redirected to its root, so the root holds the command and the
        /// character; setting Assigned on the root copies that state to the members.
        /// </summary>
        public static void AssignCharacter(MapMark mark, Character ch)
        {
            if (mark.controller.groupController.inGroup(mark))
            {
                mark = mark.controller.groupController.getGroupRoot(mark);
            }

            mark.assignPlayer(ch.stateController);
            mark.setMarkState(MarkState.Assigned, mark.commandType, MarksSpriteContainer.MarkVisualState.Assigned);
        }

        /// <summary>
        /// The passed mark is removed from the active list before the redirect, so that mark is
        /// removed rather than the root. The root's controller then cancels the command, the
        /// command is detached and its result reset, and resetting the root clears the whole group.
        /// </summary>
        public static void eraseMark(MapMarksController controller, MapMark mark)
        {
            controller.removeFromActive(mark);
            if (controller.groupController.inGroup(mark))
            {
                mark = controller.groupController.getGroupRoot(mark);
            }

            if (mark.assignedStateController != null)
            {
                mark.assignedStateController.cancelCommand(mark.assignedCommand);
                mark.assignedStateController = null;
            }
            if (mark.assignedCommand != null)
            {
                mark.assignedCommand.setStateControl(null);
                mark.assignedCommand.resetCommandResult();
                mark.assignedCommand.onCancel();
            }

            mark.resetMark();
        }
    }
    [System.Serializable]
    public class MarksSpriteContainer
    {

        [System.Serializable]
        public class SpriteMark
        {

            public CommandType typeCommand;

            public int subType;

            public Sprite freeState;

            public Color freeState_Color;

            public Sprite assignedState;

            public Color assignedState_Color;

            public Sprite inWork;

            public Color inWork_Color;

            /// <summary>
            /// Any state other than Assigned or InWork, which means Free, returns the free sprite;
            /// getFor_Color follows the same rule.
            /// </summary>
            public Sprite getFor(MarkVisualState s)
            {
                if (s == MarkVisualState.Assigned)
                {
                    return assignedState;
                }
                else if (s == MarkVisualState.InWork)
                {
                    return inWork;
                }
                else
                    return freeState;
            }

            public Color getFor_Color(MarkVisualState s)
            {
                if (s == MarkVisualState.Assigned)
                {
                    return assignedState_Color;
                }
                else if (s == MarkVisualState.InWork)
                {
                    return inWork_Color;
                }
                else
                    return freeState_Color;
            }
        }

        public enum MarkVisualState
        {
            Free,
            Assigned,
            InWork
        }

        public SpriteMark[] marksType;

        /// <summary>
        /// Linear search: the first entry matching both typeCommand and subType wins, later
        /// duplicates are ignored, and null is returned when nothing matches.
        /// </summary>
        public Sprite getSprite(CommandType type_, MarkVisualState state_, int subType = 0)
        {
            foreach (var m in marksType)
            {
                if (m.typeCommand == type_)
                {
                    if (m.subType == subType)
                    {
                        return m.getFor(state_);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same matching as getSprite, with white as the fallback colour.
        /// </summary>
        public Color getColor(CommandType type_, MarkVisualState state_, int subType = 0)
        {
            foreach (var m in marksType)
            {
                if (m.typeCommand == type_)
                {
                    if (m.subType == subType)
                    {
                        return m.getFor_Color(state_);
                    }
                }
            }
            return Color.white;
        }
    }

    public class MapMarkGroupController
    {
        /// <summary>
        /// Static, so the groups are shared by every MapMarkGroupController instance. Keys are
        /// roots and values their members; addGroupMember puts a mark into at most one member set.
        /// </summary>
        static Dictionary<MapMark, HashSet<MapMark>> groups = new Dictionary<MapMark, HashSet<MapMark>>();

        List<MapMark> _emptyMarkList = new List<MapMark>();

        /// <summary>
        /// Stops at the first set that contains the mark, which is the only one addGroupMember can
        /// have put it in. An emptied root entry is left in place.
        /// </summary>
        public void removeFromGroup(MapMark mark)
        {
            foreach (var group in groups)
            {
                if (group.Value.Remove(mark))
                    break;
            }
        }

        public bool inGroup(MapMark mark)
        {
            foreach (var group in groups)
            {
                if (group.Value.Contains(mark))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the mark itself when it is no group's member, and follows only one level up.
        /// </summary>
        public MapMark getGroupRoot(MapMark mark)
        {
            foreach (var group in groups)
            {
                if (group.Value.Contains(mark))
                    return group.Key;
            }

            return mark;
        }

        /// <summary>
        /// Throws when mark is already a root, so a root cannot become a member
        /// (addGroupMember(A,B) then addGroupMember(C,A) throws). A mark already in some group is
        /// ignored without error, and the parent's set is created on first use.
        /// </summary>
        public void addGroupMember(MapMark parent, MapMark mark)
        {
            if (groups.Keys.Contains(mark))
                throw new System.ArgumentException(string.Format("MapMark loop {0} is child of {1} ", parent.pos, mark.pos));

            if (inGroup(mark) == true) return;

            if (groups.Keys.Contains(parent) == false)
            {
                groups.Add(parent, new HashSet<MapMark>());
            }

            groups[parent].Add(mark);
        }

        /// <summary>
        /// Shared empty result for non-roots; callers must treat it as read-only, or added marks
        /// would appear as members of every non-root.
        /// </summary>
        HashSet<MapMark> _emptyHashSet = new HashSet<MapMark>();
        /// <summary>
        /// Returns the live set, not a copy, so changing the group while enumerating the result
        /// throws.
        /// </summary>
        public HashSet<MapMark> groupMembers(MapMark mark)
        {
            if (groups.Keys.Contains(mark))
            {
                return groups[mark];
            }
            return _emptyHashSet;
        }

        /// <summary>
        /// Only clears and drops the root's entry; the member marks themselves are not reset here.
        /// </summary>
        public void removeGroupMembers(MapMark mark)
        {
            if (groups.ContainsKey(mark))
            {
                groups[mark]?.Clear();
                groups.Remove(mark);
            }
        }
    }
}
