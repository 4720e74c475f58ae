/*
 * Keeps one mark for every map cell in a MapMarkHolder sized to the map's columns and rows, plus a
 * list of active marks whose tasks also live in the task priority controller. Marks are placed
 * singly or as groups, in which the first mark is the main one and the rest are linked to it
 * through groupController, and only the main mark becomes active. Erasure always ends in
 * eraseMark, which ignores null and empty marks and can spare active ones before calling
 * MapMark.eraseMark. When a map action cancels a mark, the cost of an unfinished construction is
 * refunded and the construction is queued for removal before the mark is erased. init has to run
 * first; addNewSingle triggers it itself if needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZalvaTor.HellArchitect.UI.Map;

namespace ZalvaTor.HellArchitect.Map.Marks {
    /// <summary>
    /// This class should contain all marks that was set on map.
    /// So basically this is the general controller of marks.
    /// </summary>
    public class MapMarksController : BaseObject {
        [Header("Control Data")]
        public MarksSpriteContainer spritesContainer;

        /// <summary>
        /// Grid of marks addressed either by (x, y) or by flat index; created in initController and
        /// null until then.
        /// </summary>
        private MapMarkHolder mapMarks;

        public MapMarkGroupController groupController;

        public int markSortingOrder = 3000;

        private MapDataInfo mapInfo;

        //control params
        private int colCount;

        private int rowsCount;
        private Transform thisTransform;

        //==========PROPERTIES==========================

        /// <summary>
        /// Represents the marks list which has marks that needed to make action for it.
        /// </summary>
        [Header("Current Active Marks")]
        public List<MapMark> activeMarks = new List<MapMark>();


        //==========Init========================================
        public override void init() {
            base.init();
            // The inited guard stops a repeated init from rebuilding the holder and wiping the
            // active marks and their tasks.
            if (!inited) {
                initController();
            }
        }

        private void initController() {
            mapInfo = GlobalDataContainer.It.mapInfo;

            rowsCount = mapInfo.map.rowsCount;
            colCount = mapInfo.map.columnsCount;

            groupController = new MapMarkGroupController();

            mapMarks = new MapMarkHolder(colCount, rowsCount, this);
            inited = true;

            // The active list and the task queue are cleared together, so they start in step.
            activeMarks.Clear();
            GlobalDataContainer.It.mapTaskPriorityController.clearTasks();
        }

        //==========PROPERTIES==========================

        public virtual bool canAddAt(int posX, int posY) {
            MapMark mark = mapMarks.getMarkAt(posX, posY);
            if (mark == null) {
                return false;
            }
            return mark.isEmpty();
        }

        public MapMark getMarkAt(int posX, int posY) {
            return mapMarks.getMarkAt(posX, posY);
        }
        /// <summary>
        /// Looks the mark up by flat index and does nothing if it is missing; otherwise the mark
        /// goes back to Waiting with the Free visual state.
        /// </summary>
        public void resetToWaiting(int markIndex, CommandType type) {
            MapMark mark = mapMarks.getMarkAt(markIndex);
            mark?.setMarkState(MapMark.MarkState.Waiting, type, MarksSpriteContainer.MarkVisualState.Free);
        }

        /// <summary>
        /// All or nothing: the check stops at the first cell that cannot take a mark, and an empty
        /// list returns true. Coordinates are truncated by the int casts.
        /// </summary>
        public virtual bool canAddGroupAt(List<Vector2> posList) {
            foreach (Vector2 p in posList) {
                if (!canAddAt((int)p.x, (int)p.y)) {
                    return false;
                }
            }
            return true;
        }

        //=====Private marks methods:========

        private void addMarkToActive(MapMark mark) {
            // The Contains check keeps each mark in the list at most once.
            if (!activeMarks.Contains(mark)) {
                activeMarks.Add(mark);
            }
        }

        /// <summary>
        /// The mark's task is also removed from the priority controller, so no task stays queued
        /// for a mark that is no longer active.
        /// </summary>
        public void removeFromActive(MapMark mark) {
            activeMarks.Remove(mark);
            GlobalDataContainer.It.mapTaskPriorityController.removeTask(mark);
        }

        //============NEW MARKS METHODS====================================
        public virtual MapMark addNewSingle(int posX, int posY, CommandType commandType, bool lockAtStart = false, bool addToActive = true) {
            if (!inited) {
                init();
            }
            MapMark mark = mapMarks.getMarkAt(posX, posY);
            if (mark != null) {
                mark.subType = 0;
                mark.setMarkState(MapMark.MarkState.Waiting, commandType, MarksSpriteContainer.MarkVisualState.Free);
                mark.commandType = commandType;
                if (groupController.inGroup(mark)) {
                    groupController.removeFromGroup(mark);
                }
                mark.isLocked = lockAtStart;
                if (addToActive) {
                    SubpriorityMiddleware.lastTasksCount = -1;
                    addMarkToActive(mark);
                }
            } else if (mark != null) {
                // A position with no mark object is ignored and null is returned.
                mark.subType = 0;
                mark.refreshMarkState();
            }
            return mark;
        }

        public virtual MapMark addNewGroup(List<Vector2> posList, CommandType commandType) {
            // The list must hold at least one position, since index 0 is read first. Only the
            // first mark is added as active; the others are added with addToActive false and
            // linked to it as group members.
            MapMark mainMark = addNewSingle((int)posList[0].x, (int)posList[0].y, commandType);

            for (int i = 1; i < posList.Count; i++) {
                MapMark _newMark = addNewSingle((int)posList[i].x, (int)posList[i].y, commandType, false, false);
                groupController.addGroupMember(mainMark, _newMark);
            }

            return mainMark;
        }

        /// <summary>
        /// Array version of the list overload above, with the same main-mark and active rules.
        /// </summary>
        public virtual MapMark addNewGroup(Vector2[] posList, CommandType commandType) {
            MapMark mainMark = addNewSingle((int)posList[0].x, (int)posList[0].y, commandType);

            for (int i = 1; i < posList.Length; i++) {
                MapMark _newMark = addNewSingle((int)posList[i].x, (int)posList[i].y, commandType, false, false);
                groupController.addGroupMember(mainMark, _newMark);
            }

            return mainMark;
        }

        //======ERASING MARKS========

        public virtual void tryEraseAt(int index) {
            MapMark mark = mapMarks.getMarkAt(index);
            eraseMark(mark);
        }

        /// <summary>
        /// Tries to erase mark at position.
        /// </summary>
        /// <param name="pos">Position of mark to erase.</param>
        public virtual void tryEraseAt(Vector2Int pos, bool byMapAction = false) {
            MapMark markAt = getMarkAt(pos.x, pos.y);
            if (byMapAction) {
                //in case if cancel action we have to return all resources to player.
                if (markAt != null && markAt.assignedCommand != null) {
                    CommandType type = markAt.assignedCommand.getCommandType();
                    if (type == CommandType.BUILD) {
                        Command_Construct buildCommand = null;
                        if (markAt.assignedCommand is GroupPriorityCommand) {
                            PriorityCommand buildCmd = GetCommandFromGroup((GroupPriorityCommand)markAt.assignedCommand, CommandType.BUILD);
                            if (buildCmd != null) {
                                buildCommand = (Command_Construct)buildCmd;
                            }
                        } else {
                            buildCommand = ((Command_Construct)markAt.assignedCommand);
                        }
                        ConstructionObject construction = buildCommand.construction;
                        if (construction != null) {
                            ConstructionObject.ConstructionStatus status = construction.status;
                            // A construction with WORKING status gets no refund and is not queued
                            // for removal.
                            if (status != ConstructionObject.ConstructionStatus.WORKING) {
                                Constructions_SO.ConstructionInfo desc = construction.construct.desc;
                                GlobalDataContainer.It.resourcesControl.addResources(desc, construction);
                                GlobalDataContainer.It.constrMgr.QueueConstructionForRemove(construction);
                            }
                        }
                    }
                } else {
                    if (markAt != null) {
                        CommandType type = markAt.commandType;
                        if (type == CommandType.BUILD) {
                            Vector2 markPos = (Vector2)pos;
                            ConstructionObject constructionAt = GlobalDataContainer.It.constrMgr.getConstructionByPos(markPos);
                            if (constructionAt != null && !constructionAt.isConstructed()) {
                                GlobalDataContainer.It.resourcesControl.addResources(constructionAt.construct.desc, constructionAt);
                                GlobalDataContainer.It.constrMgr.QueueConstructionForRemove(constructionAt);

                                GlobalDataContainer.It.marksController.resetToWaiting(markAt.index, markAt.commandType);
                            }
                        }
                    }

                }
                eraseMark(markAt, false);
            } else
                eraseMark(markAt, false);
        }

        /// <summary>
        /// Tries to get command for determined command type from the certain group. 
        /// </summary>
        /// <returns>Returns command by type if exists</returns>
        private PriorityCommand GetCommandFromGroup(GroupPriorityCommand cmd, CommandType type) {
            if(cmd.commandsList != null) {
                for(int i = 0; i < cmd.commandsList.Length;i++) {
                    if(cmd.commandsList[i] != null) {
                        if(cmd.commandsList[i].getCommandType().Equals(type))
                            return cmd.commandsList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Active marks survive whatever unActiveOnly is: false returns early here, and true makes
        /// eraseMark skip them. A mark is erased only when its commandType matches.
        /// </summary>
        public virtual void tryEraseAt(int posX, int posY, CommandType commandType, bool unActiveOnly = false) {
            MapMark mark = getMarkAt(posX, posY);
            if (mark == null) {
                return;
            }
            if (!unActiveOnly && activeMarks.Contains(mark)) {
                return;
            }
            if (mark.commandType == commandType) {
                eraseMark(mark, unActiveOnly);
            }
        }

        /// <summary>
        /// Null and empty marks are ignored, and so are active marks when unActiveOnly is set; the
        /// actual clearing is delegated to MapMark.eraseMark with this controller.
        /// </summary>
        private void eraseMark(MapMark mark, bool unActiveOnly = false) {
            if (mark == null)
                return;
            if (mark.isEmpty()) {
                return;
            }
            if (unActiveOnly && activeMarks.Contains(mark)) {
                return;
            }
            MapMark.eraseMark(this, mark);
        }

        /// <summary>
        /// Applies the per-cell overload to each position, with the same type match and active-mark
        /// filters.
        /// </summary>
        public virtual void tryEraseAt(List<Vector2Int> positions, CommandType commandType, bool unActiveOnly = false) {
            foreach (Vector2Int index in positions) {
                tryEraseAt(index.x, index.y, commandType, unActiveOnly);
            }
        }

        //====ASSIGNING MARKS==============

        public virtual void assignForMark(MapMark mark, Character ch) {
            MapMark.AssignCharacter(mark, ch);
        }

        /// <summary>
        /// Searches only marks that carry build commands. A group command is matched against each
        /// member, and any command is then matched directly; the first mark whose Command_Construct
        /// refers to the given construction is returned, or null if none does.
        /// </summary>
        public MapMark getMarkForConstruction(ConstructionObject constructionObject) {
            List<MapMark> buildCmdMarks = mapMarks.GetBuildCommandsMarks();
            foreach (var mark in buildCmdMarks) {
                var command = mark.assignedCommand;
                if (command is GroupPriorityCommand) {
                    GroupPriorityCommand group = (command as GroupPriorityCommand);
                    if (group != null) {
                        foreach (var groupCommand in group.commandsList) {
                            if (ContainConstruction(groupCommand, constructionObject)) {
                                return mark;
                            }
                        }
                    }
                }
                if (ContainConstruction(command, constructionObject)) {
                    return mark;
                }
            }
            return null;


            // The as cast makes null commands and commands that are not Command_Construct count as
            // no match.
            bool ContainConstruction(PriorityCommand cmd, ConstructionObject obj) {
                Command_Construct buildCommand = cmd as Command_Construct;
                if (buildCommand == null) {
                    return false;
                }
                return buildCommand.construction == obj;
            }
        }
    }
}
