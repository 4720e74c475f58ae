/*
 * Runs the map's default pointer mode: hovering moves a tile marker and shows a panel for the
 * ground or building under the pointer, left clicks select characters and buildings, and dropping
 * a caught character sends it to a cell or a building. onMouseMove stores the pointer in
 * currentMousePos, and the release handlers reuse that stored value instead of reading the pointer
 * again. A press outside the GUI sets _mouseDownFromOwnState, which a right-button release needs
 * before it opens the execution menu. Selection lives in interactionController.selection; its
 * change event fills the info panels, and hellUpdate keeps the indicators on the moving selection.
 * Ground hover texts are built into a cache keyed by ground type and tier, and rebuilt when the
 * language changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using ZalvaTor.HellArchitect.Map.Marks;

namespace ZalvaTor.HellArchitect.Map.Actions
{
    public class MapAction_Select : MapActionBase
    {
        /// <summary>
        /// Holds the caught character during a drag; the mouse handlers query it and later reset
        /// it.
        /// </summary>
        [Header("Character Catcher")]
        public CharacterCatcher catcher;

        /// <summary>
        /// Marker shown beside a selected character; TrySelectObject shows it only for characters.
        /// </summary>
        [Header("Selection Visual")] public VisualHelper selectionIndicatorVisual;
        /// <summary>
        /// Marker used when the single selection is not a character.
        /// </summary>
        public VisualHelper selectionIndicatorVisual_Constr;
        /// <summary>
        /// Shown only while a caught character hovers a construction it could use now; see
        /// onMouseMove.
        /// </summary>
        public VisualHelper selectionIndicatorVisual_Constr_Use;
        /// <summary>
        /// Frame drawn around a selected character; UpdateSelectionIndicatorPosition shows it only
        /// while the pointer is off the GUI.
        /// </summary>
        public VisualHelper selectionIndicatorFrame;

        /// <summary>
        /// When true and something is already selected, CheckForSelection cycles through stacked
        /// objects under the pointer instead of always taking the first hit.
        /// </summary>
        [Header("Default action on click")] public bool layeredSelection;

        [Header("Cached Texts")]
        public CachedTexts cachedTexts;

        /// <summary>
        /// Set by onMouseClick only after a press outside the GUI, and cleared in onActionEnd;
        /// TryOpenExecutionMenu returns early while it is false.
        /// </summary>
        private bool _mouseDownFromOwnState;
        
        
        /// <summary>
        /// Hover text per ground type and tier, with the "&lt;X&gt;" placeholder already replaced
        /// by the difficulty-scaled amount. CacheResourceDescriptionTextWithDifficulty fills it,
        /// and getGroundResoureDescCached reads it.
        /// </summary>
        private readonly Dictionary<(GroundType.GroundTypeEnum, int), string> _cachedHoverDescriptions = new();

        /// <summary>
        /// Maps a cell's integer resource value to the tier index used as the second key of
        /// _cachedHoverDescriptions; for example, a value of 6 gives tier 1, so the lookup key
        /// becomes (type, 1).
        /// </summary>
        private readonly Dictionary<int, int> _cachedResourceValues = new()
        {
            {2, 0},
            {3, 0},
            {4, 0},
            {5, 1},
            {6, 1},
            {7, 1},
            {9, 2},
            {10, 2},
            {12, 2}
        };
        
        /// <summary>
        /// Last pointer position in screen space, written by onMouseMove and read by the release,
        /// selection and move code.
        /// </summary>
        private Vector2 currentMousePos;

        public override void setController(MapInteractionController c)
        {
            base.setController(c);
            // Every selection change now runs OnCurrentSelectionChanged, which shows or hides the
            // info panels.
            interactionController.selection.OnSelectionChanged += OnCurrentSelectionChanged;
        }

        private void OnEnable()
        {
            // Both checks guard against the global container or its localization handler not
            // existing yet when the component is enabled.
            if (GlobalDataContainer.It != null && GlobalDataContainer.It.localizationHandler != null)
            {
                // Rebuilds the hover cache on each language change so the cached strings follow
                // the current language.
                GlobalDataContainer.It.localizationHandler.languageChanged.registerEvent(CacheResourceDescriptionTextWithDifficulty);
            }
        }
        
        private void OnDisable()
        {
            if (GlobalDataContainer.It != null && GlobalDataContainer.It.localizationHandler != null)
            {
                // Matches the registration in OnEnable, so a disabled component stops receiving
                // language callbacks.
                GlobalDataContainer.It.localizationHandler.languageChanged.unregisterEvent(CacheResourceDescriptionTextWithDifficulty);
            }
        }

        private void Start()
        {
            // Builds the cache once at startup; setInfoMap reads it on every hover over ground.
            CacheResourceDescriptionTextWithDifficulty();
        }

        /// <summary>
        /// Rebuilds _cachedHoverDescriptions from cachedTexts. Each resource ground type takes one
        /// text per tier index 0 to 2: coal uses texts 2 to 4, metal 5 to 7, blue crystal 8 to 10
        /// and green crystal 11 to 13. Each text has "&lt;X&gt;" replaced by GetFinalResourceValue
        /// of the matching range entry. Index values above 2 write nothing. When a text is missing,
        /// the null-conditional call stores null for that key.
        /// </summary>
        private void CacheResourceDescriptionTextWithDifficulty()
        {
            _cachedHoverDescriptions.Clear();
            
            var groundTypes =Enum.GetValues(typeof(GroundType.GroundTypeEnum));
            // Refreshes the cached text objects before reading them, so a language change is
            // picked up.
            cachedTexts.reInit();
            
            // Index runs over the range array's length, so the soil entry below is written only
            // when that array has at least one element.
            for (var index = 0; index < GlobalDataContainer.It.resourceCoal.usedTilesRanges.Length; index++)
            {
                foreach (GroundType.GroundTypeEnum groundType in groundTypes)
                {
                    if(groundType == GroundType.GroundTypeEnum.GTE_COAL)
                        if (index == 0)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(2)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                        else if (index == 1)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(3)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                        else if (index == 2)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(4)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                    
                    if(groundType == GroundType.GroundTypeEnum.GTE_METAL)
                        if (index == 0)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(5)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                        else if (index == 1)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(6)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                        else if (index == 2)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(7)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());

                    if(groundType == GroundType.GroundTypeEnum.GTE_BLUE_CRYSTAL)
                        if (index == 0)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(8)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                        else if (index == 1)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(9)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                        else if (index == 2)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(10)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                    
                    if(groundType == GroundType.GroundTypeEnum.GTE_GREEN_CRYSTAL)
                        if (index == 0)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(11)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                        else if (index == 1)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(12)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());
                        else if (index == 2)
                            _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(13)?.getText().Replace("<X>", GetFinalResourceValue(GlobalDataContainer.It.resourceCoal.usedTilesRanges[index]).ToString());

                    // Soil has a single tier (key (GTE_SOIL, 0)); its amount is the flat dirt
                    // value times the dig multiplier, truncated. For example, 10 × 1.5 gives 15.
                    if (groundType == GroundType.GroundTypeEnum.GTE_SOIL && index == 0)
                    {
                        var x = GlobalDataContainer.It.difficultyManager.digResourcesMultiplier;
                        var result = (int) (GlobalDataContainer.It.mainSettings.dirtResourcesValue * x);
                        _cachedHoverDescriptions[(groundType, index)] = cachedTexts.getByIndex(1)?.getText().Replace("<X>", result.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Caches mapInfo, which setInfoMap needs. It then starts the mode with the hover tile
        /// visible, no selection, every indicator hidden and all selection panels closed.
        /// </summary>
        public override void onActionInit()
        {
            mapInfo = GlobalDataContainer.It.mapInfo;
            visualTile.setVisible(true);

            interactionController.selection.resetSelection();
            selectionIndicatorVisual.setVisible(false);
            selectionIndicatorVisual_Constr.setVisible(false);
            selectionIndicatorVisual_Constr_Use.setVisible(false);
            selectionIndicatorFrame.setVisible(false);
            selectionPanelsCtrl.hideAll();
        }

        public override void onActionEnd()
        {
            // Runs the base teardown first, then clears this mode's visuals, the press flag and
            // the selection, so the next action starts with nothing selected.
            base.onActionEnd();
            selectionIndicatorVisual_Constr_Use.setVisible(false);
            _mouseDownFromOwnState = false;
            selectionIndicatorVisual.setVisible(false);
            selectionPanelsCtrl.hideAll();
            interactionController.selection.resetSelection();
        }

        protected override void Update()
        {
            base.Update();
            // Runs every frame, whatever the game tick: it moves the hover tile to the pointer's
            // world position and passes the raw screen position to the catcher.
            var newMousePos = InputController.PointerPos;
            var mousePos = camMgr.getMainNativeCamera().ScreenToWorldPoint(newMousePos);
            visualTile.setPosition(mousePos);
            // The gate counts as hovered when the pointer is within 3 world units of its position.
            GateVisual.IsHover = Vector2.Distance(mousePos, GateVisual.Pos) < 3f;
            catcher.mousePosition(newMousePos);
        }

        /// <summary>
        /// Runs on each selection change. A selectable object fills and refreshes the selection
        /// panels; null or a non-selectable object hides the indicators and all panels.
        /// </summary>
        private void OnCurrentSelectionChanged(GameObjectInfo newSelection)
        {
            if (newSelection != null && newSelection.isObjectSelectable())
            {
                newSelection.setDataForSelectedInfoPanel(selectionPanelsCtrl);
                newSelection.udpateSelectedInfoPanel(selectionPanelsCtrl);
            }
            else
            {
                selectionIndicatorVisual.setVisible(false);
                selectionIndicatorVisual_Constr.setVisible(false);
                selectionIndicatorFrame.setVisible(false);
                selectionPanelsCtrl.hideAll();
            }
        }

        public override void hellUpdate(float delta)
        {
            // Runs on the game tick, so the catcher and the indicators follow selections that move
            // during the simulation.
            base.hellUpdate(delta);
            catcher.updateCatcher();
            UpdateSelectionIndicatorPosition();
        }

        public override void onMouseMove(Vector2 pos)
        {
            // Ignores the passed position and reads InputController.PointerPos, so currentMousePos
            // always holds the live pointer.
            currentMousePos = InputController.PointerPos;
            base.onMouseMove(currentMousePos);
            setInfoMap(currentMousePos);

            // While a character is caught, the use marker shows over the construction under it
            // only if the character could use that construction directly now.
            if (catcher.isCatched())
            {
                var ch = catcher.getCurrentCharacter();
                var constr = catcher.checkForConstruction(constrManager);
                bool constrInWaitingList =
                    GlobalDataContainer.It.tasksController.hasInWaitingConstruction(constr);

                // For a construction in the waiting list there must be room for one more user:
                // with maxCharsUsingObject 3 and 1 user, 2 < 3 passes; with 2 users, 3 < 3 fails.
                // A construction not in the waiting list only needs the usability checks.
                if (ch && constr != null
                       && constr.canBeUsedDirectlyByPlayer()
                       && constr.canBeUsed()
                       && ((constrInWaitingList && constr.charsUsingConstruction + 1 < constr.construct.maxCharsUsingObject) || !constrInWaitingList))
                {
                    selectionIndicatorVisual_Constr_Use.setVisible(true);
                    var pos2 = (Vector2) constr.transform.position;
                    // centerPoint is an offset from the construction's origin, so the marker sits
                    // at the building's centre.
                    pos2 = pos2 + constr.construct.centerPoint;
                    selectionIndicatorVisual_Constr_Use.setPosition(pos2);
                }
                else
                {
                    selectionIndicatorVisual_Constr_Use.setVisible(false);
                }
            }
            else
            {
                selectionIndicatorVisual_Constr_Use.setVisible(false);
            }
        }

        public override void onMouseHold()
        {
            // Holding over the GUI does nothing here, and the base hold handler is skipped too.
            if (isMouseOverGUI())
                return;

            base.onMouseHold();

            // When the catcher's hold returns an object, the selection and its visuals are cleared
            // so they do not compete with the drag, and that object is given this catcher.
            var sc = catcher.onMouseHold();
            if (sc != null)
            {
                selectionIndicatorVisual.setVisible(false);
                selectionIndicatorVisual_Constr.setVisible(false);
                selectionIndicatorFrame.setVisible(false);
                selectionPanelsCtrl.hideAll();

                interactionController.selection.resetSelection();
                sc.Catcher = catcher;
            }
        }

        /// <summary>
        /// Sends the caught character to walk to the map cell under currentMousePos, clamped onto
        /// the map. ReleaseCharacter may later replace this order with a construction task.
        /// </summary>
        void TryMoveCatchedCharacter()
        {
            var ch = catcher.getCurrentCharacter();
            if (ch != null)
            {
                var pos = (Vector2) camMgr.getMainNativeCamera().ScreenToWorldPoint(new Vector3(currentMousePos.x, currentMousePos.y, 0));
                Vector2Int positions = getToCheckPositions(pos);
                int x = positions.x;
                int y = positions.y;

                MapDataInfo mdi = ScenarioConfig.Get().scenarioMap;
                bool goodCell = mdi.map.canStandAt(x, y);
                TileDynamicInfo tmpTdiInfo = mdi.map.getTileInfo(new Vector2(x, y));
                // When the target cell cannot be stood on and holds nothing, the target moves one
                // row down (y - 1); any other blocked cell is kept as is.
                if (!goodCell && tmpTdiInfo.cellInfo.isEmpty()) y--;
                GlobalDataContainer.It.charsMgr.walkTo(x, y, ch);
            }
        }
        
        /// <summary>
        /// Same release order as a left-button release in onMouseUp: walk, then let
        /// ReleaseCharacter decide on a construction, then reset the catcher. The reset comes last
        /// because ReleaseCharacter reads the caught character from the catcher.
        /// </summary>
        public void TryReleaseCharacter()
        {
            if (catcher.isCatched())
            {
                TryMoveCatchedCharacter();
                ReleaseCharacter();
                catcher.resetCatchedElement();
            }
        }

        public override void onMouseUp(int button)
        {
            // Left release (0) either drops a caught character or selects under the pointer. Right
            // release (1) clears the selection and may open the execution menu. Other buttons only
            // run the base handler.
            base.onMouseUp(button);

            switch (button)
            {
                case 0:
                {
                    if (catcher.isCatched())
                    {
                        TryMoveCatchedCharacter();
                        ReleaseCharacter();
                        catcher.resetCatchedElement();
                        // A release that drops a character ends here, so the same click never also
                        // changes the selection.
                        break;
                    }
                    
                    if (isMouseOverGUI())
                        return;

                    var p = currentMousePos;
                    // The frame is shown before the hit test; if nothing is hit,
                    // DeselectCurrentObject hides it again.
                    selectionIndicatorFrame.setVisible(true);

                    // CheckForSelection only changes the selection; TrySelectObject then reacts to
                    // whatever became selected.
                    if (CheckForSelection(p))
                    {
                        TrySelectObject();
                    }
                    else
                    {
                        DeselectCurrentObject();
                    }

                    break;
                }

                case 1:
                {
                    if (isMouseOverGUI())
                        return;

                    //If we currently one or more objects selected, we want deselect it
                    if (interactionController.selection != null && interactionController.selection.selectedObjects != null && interactionController.selection.selectedObjects.Count > 0)
                    {
                        DeselectCurrentObject();
                    }

                    // Runs even after the deselect above, so a right click both clears the
                    // selection and targets a character.
                    TryOpenExecutionMenu();
                    
                    break;
                }
            }
        }

        /// <summary>
        /// Picks the first non-executing character along the ray under the pointer and hands it to
        /// the execution manager. Executing characters are logged and skipped, and the search goes
        /// on. If no suitable character is found, nothing happens.
        /// </summary>
        private void TryOpenExecutionMenu()
        {
            if (!_mouseDownFromOwnState)
                return;
            
            var p = currentMousePos;
            var ray = camMgr.getMainNativeCamera().ScreenPointToRay(p);
            // RaycastAll orders hits by distance, so the nearest suitable character wins.
            var hitAll = Physics2D.RaycastAll(ray.origin, ray.direction, 100f, selectionMask);
            global::Character ch = null;

            foreach (var hit in hitAll)
            {
                ch = hit.collider.gameObject.GetComponentCached<global::Character>();
                
                if(ch != null && ch.IsExecuting)
                {
                    // Cleared so that a run ending on an executing character leaves ch null and
                    // the check below returns.
                    ch = null;
                    Debug.LogError("Executing, bail");
                }
                else if(ch != null)
                {
                    break;
                }
            }
            
            if (!ch)
            {
                return;
            }
            
            GlobalDataContainer.It.ExecutionManager.SetCharacterForExecution(ch);
        }

        /// <summary>
        /// Turns a world position into map cell indices by truncating toward zero and clamping. For
        /// example, (-0.4, 120.7) on a 100×100 map gives (0, 99), and (-1.5, 3.2) gives (0, 3).
        /// </summary>
        Vector2Int getToCheckPositions(Vector2 pos)
        {
            var gameMapWidth = GlobalDataContainer.It.mainSettings.gameMapWidth;
            var gameMapHeight = GlobalDataContainer.It.mainSettings.gameMapHeight;
            
            // Clamp bounds are the last index of a zero-based map, so x and y stay on it.
            var x = Mathf.Clamp((int) pos.x, 0, gameMapWidth - 1);
            var y = Mathf.Clamp((int) pos.y, 0, gameMapHeight - 1);

            return new Vector2Int(x, y);
        }

        /// <summary>
        /// Reacts to the selection that CheckForSelection just made. Buildings get Selected(). A
        /// character outside limbo gets the character marker and drives the task UI. Any other
        /// object gets the construction marker and clears the task UI. A character in limbo leaves
        /// the visuals unchanged.
        /// </summary>
        private void TrySelectObject()
        {
            GameObjectInfo si = interactionController.selection.getCurrentSelectionSingle();
            if (!si)
                return;

            if (si.type.type == GameObjectType.ObjectType.OT_CONSTRUCTION)
            {
                si.getBuilding().Selected();
            }

            if (si.type.type == GameObjectType.ObjectType.OT_CHARACTER)
            {
                var ch = si.getCharacter();

                if (ch.IsInLimbo == false)
                {
                    ch.Selected();
                    taskUIControl.setController(si.getStateController());
                    selectionIndicatorVisual.setVisible(true);
                    selectionIndicatorVisual_Constr.setVisible(false);
                    UpdateSelectionIndicatorPosition();
                }
            }
            else
            {
                selectionIndicatorVisual.setVisible(false);
                selectionIndicatorVisual_Constr.setVisible(true);
                UpdateSelectionIndicatorPosition();
                taskUIControl.setController(null);
            }
        }

        /// <summary>
        /// Decides what a dropped character does, in order. It stops first if the construction
        /// under it is being built, or is being prepared with a mark that already has a worker. It
        /// also stops if the character is in limbo, its state cannot be caught, or there is no
        /// construction; then the walk from TryMoveCatchedCharacter stands. Each early exit calls
        /// onReleaseMap.
        /// </summary>
        private void ReleaseCharacter()
        {
            var ch = catcher.getCurrentCharacter();
            var cObj = catcher.checkForConstruction(constrManager);

            if (cObj != null)
            {
                if (cObj.status == ConstructionObject.ConstructionStatus.CONSTRUCTING)
                {
                    catcher.onReleaseMap();
                    return;
                }

                if (cObj.status == ConstructionObject.ConstructionStatus.PREPARE)
                {
                    MapMark tMarkBuild = marksController.getMarkForConstruction(cObj);
                    if (tMarkBuild != null)
                        if (tMarkBuild.assignedStateController != null)
                        {
                            catcher.onReleaseMap();
                            return;
                        }
                }
            }

            if (ch.IsInLimbo || !CharacterCatcher.IsValidToCatch(ch.stateController.currentState.stateType))
            {
                catcher.onReleaseMap();
                return;
            }

            if (cObj == null)
            {
                catcher.onReleaseMap();
                return;
            }

            // A PREPARE site is taken only by a character that is digging, in a brain state or
            // walking. Its old tasks are cancelled and it is assigned to the site's mark; without
            // a mark the drop is treated as a map release.
            if (cObj.status == ConstructionObject.ConstructionStatus.PREPARE)
            {
                if (ch.stateController.isDigging() || ch.stateController.isInBrainState() || ch.stateController.walker.IsWalking)
                {
                    MapMark mc = marksController.getMarkForConstruction(cObj);
                    if (mc == null)
                    {
                        catcher.onReleaseMap();
                    }
                    else
                    {
                        CancelSimCurrentTasks(ch);
                        marksController.assignForMark(mc, ch);
                    }
                    catcher.onReleaseConstruction();
                    return;
                }
            }
            else
            {
                // This construction is matched by its exact name and only walked to, not used
                // through a slot.
                if (cObj.construct.role == BaseConstruction.BuildingRole.SPECIAL &&
                    cObj.construct.constructionName.Equals("EwaApple"))
                {
                    catcher.onReleaseMap();
                    TryUseAppleConstruction(cObj, ch);
                    return;
                }

                if (cObj.ProductionState == ConstructionObject.BuildingProductionState.NO_RESOURCES)
                {
                    catcher.onReleaseMap();
                    cObj.showNoEnoughResourcesToUseInfo(GlobalDataContainer.It.localizationHandler.notEnoughResources.getText());
                    return;
                }

                // The character is still put into the construction before the missing-resources
                // notice is shown.
                if (cObj.ProductionState == ConstructionObject.BuildingProductionState.NO_WORKERS_AND_RESOURCES)
                {
                    TryUseConstruction(cObj, ch);

                    catcher.onReleaseMap();
                    cObj.showNoEnoughResourcesToUseInfo(GlobalDataContainer.It.localizationHandler.notEnoughResources.getText());
                    return;
                }

                // Refuses with a message when the player may not use the building directly or
                // every action of the character is blocked.
                if (!cObj.canBeUsedDirectlyByPlayer() || ch.ActionBlockedAll)
                {
                    catcher.onReleaseMap();
                    cObj.showNoEnoughResourcesToUseInfo(GlobalDataContainer.It.localizationHandler.cantDoIt.getText());
                    return;
                }

                // Torture buildings are refused while the character's needs block work.
                if (ch.needsControl.isWorkingBlockedByNeeds() && cObj.construct.role == BaseConstruction.BuildingRole.TORTURE)
                {
                    catcher.onReleaseMap();
                    cObj.showNoEnoughResourcesToUseInfo(GlobalDataContainer.It.localizationHandler.simInCriticalState.getText());
                    return;
                }

                // No path means the character is flagged as unable to reach the task and shows its
                // no-walk cloud instead of being assigned.
                var path = ch.stateController.tryFindPath(ch.stateController.CurrentMapPosition, cObj.pos);
                if (path == null)
                {
                    catcher.onReleaseMap();
                    ch.CantWalkToTask = true;
                    ch.stateController.cloudContol.setNoWalk(true);
                    return;
                }

                if (!ch.IsInLimbo)
                {
                    TryUseConstruction(cObj, ch);
                }
                
                catcher.onReleaseMap();
            }
        }

        /// <summary>
        /// Frees every construction slot the character holds by marking it Empty, cancels its
        /// commands and clears its construction references. This lets a new assignment start
        /// without old claims.
        /// </summary>
        private void CancelSimCurrentTasks(global::Character ch)
        {
            foreach (var obj in GlobalDataContainer.It.constrMgr.constructions)
            {
                var slotIndex = obj.getUserSlotIndex(ch.stateController);
                if (slotIndex != -1)
                {
                    var slot = obj.getUserAtSlot(slotIndex);
                    slot.slotState = ConstructionObject.CharUsingConstruct.State.Empty;
                }
            }

            ch.stateController.cancelAllCommands();
            ch.stateController.currentReturnToConstruction = null;
            ch.stateController.CurrentConstruction = null;
        }

        /// <summary>
        /// Walks to the construction's position truncated to whole cells when a path exists;
        /// otherwise it flags the character as unable to walk there.
        /// </summary>
        private void TryUseAppleConstruction(ConstructionObject obj, global::Character ch)
        {
            var path = ch.stateController.tryFindPath(ch.stateController.CurrentMapPosition, obj.pos);
            if (path != null)
            {
                charsMgr.walkTo((int) obj.pos.x, (int) obj.pos.y, ch);
            }
            else
            {
                ch.CantWalkToTask = true;
                ch.stateController.cloudContol.setNoWalk(true);
            }
        }

        /// <summary>
        /// Puts the character into a construction slot. When none is free, the occupant of slot 0
        /// is released and that slot is emptied, so the flag is always true afterwards. Assignment
        /// only happens when the character has no current construction, and a disabled construction
        /// is re-enabled once used.
        /// </summary>
        private void TryUseConstruction(ConstructionObject obj, global::Character ch)
        {
            var freeSlotIndex = obj.getFreeSlotIndex() != -1;

            //if we not found slot, we need to get it from another sim to move
            //to the other sim

            if (!freeSlotIndex)
            {
                obj.ReleaseSinnerFromSlot(0);
                obj.GetSlot(0).slotState = ConstructionObject.CharUsingConstruct.State.Empty;
                freeSlotIndex = true;
            }

            if (freeSlotIndex && ch.stateController.CurrentConstruction == null)
            {
                CancelSimCurrentTasks(ch);
                // Marks the next useConstruction call as a player assignment.
                charsMgr.manualAssignment = true;
                charsMgr.useConstruction(obj, ch);

                catcher.onReleaseConstruction();

                if (obj.IsDisabled)
                {
                    obj.SetDisabled(false);
                }
            }
        }

        /// <summary>
        /// Hides every indicator except the use marker, closes the panels and clears the selection,
        /// which also fires OnCurrentSelectionChanged with the new state.
        /// </summary>
        private void DeselectCurrentObject()
        {
            selectionIndicatorVisual.setVisible(false);
            selectionIndicatorVisual_Constr.setVisible(false);
            selectionIndicatorFrame.setVisible(false);
            selectionPanelsCtrl.hideAll();

            interactionController.selection.resetSelection();
        }

        public override void onMouseClick(int button)
        {
            // A press over the GUI leaves _mouseDownFromOwnState unchanged, so its right-button
            // release cannot open the execution menu.
            if (isMouseOverGUI())
                return;

            base.onMouseClick(button);
            if (button == 0)
            {
                // Only the left button can start a catch.
                catcher.onMouseClick();
            }

            _mouseDownFromOwnState = true;
        }

        /// <summary>
        /// Keeps the indicators on the current single selection. A character gets its marker 0.6
        /// units to the right of its indicator point and the frame on its transform. Other objects
        /// get the construction marker at their indicator point. It returns early when there is no
        /// controller, selection or single selected object.
        /// </summary>
        void UpdateSelectionIndicatorPosition()
        {
            if (interactionController == null || interactionController.selection == null)
                return;

            GameObjectInfo sel = interactionController.selection.getCurrentSelectionSingle();
            if (sel == null)
                return;

            if (sel.type.type == GameObjectType.ObjectType.OT_CHARACTER)
            {
                var tPos = sel.getPosForSelectionIndicator();
                selectionIndicatorVisual.setPosition(tPos + new Vector2(0.6f, 0));
                // The frame moves every call but is shown only off the GUI; a frame shown once
                // stays visible until something hides it.
                if (!isMouseOverGUI())
                {
                    selectionIndicatorFrame.setVisible(true);
                }

                selectionIndicatorFrame.setPosition(sel.transform.position);
            }
            else
            {
                var tPos = sel.getPosForSelectionIndicator();
                selectionIndicatorVisual_Constr.setPosition(tPos);
            }
        }

        /// <summary>
        /// Shows one of two hover panels, in priority order. First comes an undug ground cell that
        /// holds something or a resource, which gets its ground text. Second comes a cell with a
        /// construction ID above 0 whose hover text is on and not empty. Anything else hides the
        /// panel.
        /// </summary>
        protected override void setInfoMap(Vector2 pos_, int panelIndex = 1)
        {
            if (camMgr == null) return;
            Camera c = camMgr.getMainNativeCamera();
            if (c == null) return;
            var pos = (Vector2) c.ScreenToWorldPoint(new Vector3(pos_.x, pos_.y, 0));

            TileDynamicInfo tdi = mapInfo.map.getTileInfo(pos);

            var infoPanel = panelsControler.getInfoPanel(panelIndex);
            visualTile.setPosition(pos);

            if (tdi != null && !isMouseOverGUI())
            {
                if (!tdi.cellInfo.isEmpty() || tdi.cellInfo.hasResource())
                {
                    if (!tdi.cellInfo.digged)
                    {
                        // Stores the hovered tile in the shared ground info object before the
                        // panel text is written.
                        groundGameObjectType.currentGround = tdi;
                        infoPanel.TogglePanel(true);

                        panelsControler.setScreenPosition(pos_);
                        string infoStr = getInfoString(tdi.cellInfo);
                        infoPanel.setText(0, infoStr);

                        return;
                    }
                }
            }


            if (tdi != null && !isMouseOverGUI() && tdi.cellInfo.hasConstruction())
            {
                if (tdi.cellInfo.constructionInfo.constructionID > 0)
                {
                    // Hidden first, so each early return below leaves no stale ground text on
                    // screen.
                    hidePanelInfo(infoPanel);
                    var cid = tdi.cellInfo.constructionInfo.constructionID;
                    var mapObj = GlobalDataContainer.It.constrMgr.getConstructionByID(cid);

                    if (!mapObj)
                    {
                        return;
                    }

                    BaseConstruction constr = mapObj.construct;
                    if(!constr.desc.showTextOnHover)
                        return;
                    
                    // Refreshes the hover text and keeps its current value in CachedHoverText; an
                    // empty result leaves the panel hidden.
                    constr.desc.HoverText.registerEventStandalone();
                    constr.desc.HoverText.updateText();
                    constr.desc.CachedHoverText = constr.desc.HoverText.getText();
                    if (constr.desc.CachedHoverText.Length <= 0)
                        return;

                    infoPanel.TogglePanel(true);

                    panelsControler.setScreenPosition(pos_);
                    var bingkey = GlobalDataContainer.It.inputSystem.Input.Keybindings.CenterOnGate;
                    // Replaces the "${HomeCenterBind}" token with the current key binding for
                    // centring on the gate.
                    infoPanel.setText(0,
                        constr.desc.CachedHoverText.Replace("${HomeCenterBind}",
                            KeyBindingController.getBindingString(bingkey)));
                    return;
                }
            }

            hidePanelInfo(infoPanel);
        }


        /// <summary>
        /// Looks up a construction by the pointer's world position truncated to whole cells. Floor
        /// pieces are ignored, so a click on a floor falls through to other objects. A hit becomes
        /// the current selection.
        /// </summary>
        private bool checkBuildings(Vector2 p)
        {
            ConstructionsManager constrMgr = GlobalDataContainer.It.constrMgr;
            var worldSpaceMousePos = camMgr.getMainNativeCamera().ScreenToWorldPoint(p);
            worldSpaceMousePos.x = (int) worldSpaceMousePos.x;
            worldSpaceMousePos.y = (int) worldSpaceMousePos.y;
            var obj = constrMgr.getConstructionByPos(worldSpaceMousePos);

            if (obj != null && obj.construct.role != BaseConstruction.BuildingRole.FLOOR)
            {
                var gameObjectInfo = obj.GetComponentCached<GameObjectInfo>();
                interactionController.selection.setCurrentSelection(gameObjectInfo);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fallback used when cycling runs past the last stacked hit: a building under the pointer
        /// first, otherwise the nearest hit, which restarts the cycle.
        /// </summary>
        bool tryBuildingOrZero(Vector2 p, RaycastHit2D hit)
        {
            if (checkBuildings(p))
                return true;

            return trySelectOnRay(hit);
        }

        /// <summary>
        /// Hit test for a left click. With layeredSelection on and something already selected, the
        /// stacked hits are searched starting after the current one. For example, with hits [A, B,
        /// C] and B selected it tries C, then a building, then A; when the current object is not
        /// among the hits, the nearest hit is tried. Otherwise the nearest hit is tried, and with
        /// no hit a building under the pointer.
        /// </summary>
        protected virtual bool CheckForSelection(Vector2 p)
        {
            var ray = camMgr.getMainNativeCamera().ScreenPointToRay(p);

            GameObjectInfo firstInfo = interactionController.selection.getCurrentSelectionSingle();
            if (layeredSelection && firstInfo != null)
            {
                RaycastHit2D[] hitAll = Physics2D.RaycastAll(ray.origin, ray.direction, 100f, selectionMask);
                if (hitAll != null && hitAll.Length > 0)
                {
                    int index = getSelectionIndex(hitAll, firstInfo);
                    if (index >= 0)
                        return trySelectNext(index, hitAll, p);
                    else
                    {
                        return trySelectOnRay(hitAll[0]);
                    }
                }
            }


            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 100f, selectionMask);
            if (hit)
            {
                return trySelectOnRay(hit);
            }


            return checkBuildings(p);
        }

        /// <summary>
        /// Tries each hit after index in order. When index is the last hit, or no later hit is
        /// selectable, it falls back to tryBuildingOrZero.
        /// </summary>
        bool trySelectNext(int index, RaycastHit2D[] hitAll, Vector2 p)
        {
            if (index != hitAll.Length - 1)
                for (int i = index + 1; i < hitAll.Length; i++)
                    if (trySelectOnRay(hitAll[i]))
                        return true;

            return tryBuildingOrZero(p, hitAll[0]);
        }

        /// <summary>
        /// Returns the position of the given object among the hits, or -1 when it is not under the
        /// pointer.
        /// </summary>
        static int getSelectionIndex(RaycastHit2D[] hitAll, GameObjectInfo gameObjectInfo)
        {
            int index = -1;
            for (int i = 0; i < hitAll.Length; i++)
                if (hitAll[i].collider.GetComponentCached<GameObjectInfo>() == gameObjectInfo)
                {
                    index = i;
                    break;
                }

            return index;
        }

        /// <summary>
        /// Selects the hit's object only if it has a GameObjectInfo that reports itself selectable;
        /// otherwise the selection stays unchanged and false is returned.
        /// </summary>
        bool trySelectOnRay(RaycastHit2D hit)
        {
            var gio_new = hit.collider.GetComponentCached<GameObjectInfo>();
            if (gio_new != null)
            {
                if (gio_new.isObjectSelectable())
                {
                    interactionController.selection.setCurrentSelection(gio_new);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Locked cells always get text 0, or the empty string when that text is missing, whatever
        /// they contain.
        /// </summary>
        public string getInfoString(GroundCellHolder cellInfo)
        {
            string strToSend = string.Empty;

            if (cellInfo.locked)
            {
                strToSend = cachedTexts.getByIndex(0)?.getText() ?? strToSend;
                return strToSend;
            }

            strToSend = getGroundResoureDescCached(cellInfo);
            return strToSend;
        }

        /// <summary>
        /// Artifacts show their name first. No resource, or soil, uses the soil entry. Any other
        /// resource converts its value to a tier through _cachedResourceValues, so
        /// (int)resourceValue must be one of that map's keys, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private string getGroundResoureDescCached(GroundCellHolder cellInfo)
        {
            if (cellInfo.artifact && cellInfo.artifactData != null)
            {
                return cellInfo.artifactData.Name.getText();
            }
            
            if (cellInfo.resource == null || cellInfo.resource.type == GroundType.GroundTypeEnum.GTE_SOIL)
            {
                return _cachedHoverDescriptions[(GroundType.GroundTypeEnum.GTE_SOIL, 0)];
            }

            return _cachedHoverDescriptions[(cellInfo.resource.type, _cachedResourceValues[(int) cellInfo.resourceValue])];
        }

        /// <summary>
        /// Scales an amount by the difficulty dig multiplier and truncates toward zero; for
        /// example, 5 × 0.5 = 2.5 gives 2, and 6 × 1.5 gives 9.
        /// </summary>
        private int GetFinalResourceValue(float value)
        {
            var x = GlobalDataContainer.It.difficultyManager.digResourcesMultiplier;
            var result = (int)(value * x);
            return result;
        }
        
        private string getGroundResoureDesc(GroundCellHolder cellInfo, string desc)
        {
            if (cellInfo.resource.type == GroundType.GroundTypeEnum.GTE_COAL)
            {
                if (cellInfo.resourceValue == GlobalDataContainer.It.resourceCoal.usedTilesRanges[0] || cellInfo.resourceValue == GlobalDataContainer.It.resourceCoal.usedTilesRanges2[0])
                {
                    desc = cachedTexts.getByIndex(2)?.getText() ?? desc;
                }
                else if (cellInfo.resourceValue == GlobalDataContainer.It.resourceCoal.usedTilesRanges[1] || cellInfo.resourceValue == GlobalDataContainer.It.resourceCoal.usedTilesRanges2[1])
                {
                    desc = cachedTexts.getByIndex(3)?.getText() ?? desc;
                }
                else if (cellInfo.resourceValue == GlobalDataContainer.It.resourceCoal.usedTilesRanges[2] || cellInfo.resourceValue == GlobalDataContainer.It.resourceCoal.usedTilesRanges2[2])
                {
                    desc = cachedTexts.getByIndex(4)?.getText() ?? desc;
                }

                desc = desc.Replace("<X>", GetFinalResourceValue(cellInfo.resourceValue).ToString());
            }
            else if (cellInfo.resource.type == GroundType.GroundTypeEnum.GTE_METAL)
            {
                if (cellInfo.resourceValue == GlobalDataContainer.It.resourceMetal.usedTilesRanges[0] || cellInfo.resourceValue == GlobalDataContainer.It.resourceMetal.usedTilesRanges2[0])
                {
                    desc = cachedTexts.getByIndex(5)?.getText() ?? desc;
                }
                else if (cellInfo.resourceValue == GlobalDataContainer.It.resourceMetal.usedTilesRanges[1] || cellInfo.resourceValue == GlobalDataContainer.It.resourceMetal.usedTilesRanges2[1])
                {
                    desc = cachedTexts.getByIndex(6)?.getText() ?? desc;
                }
                else if (cellInfo.resourceValue == GlobalDataContainer.It.resourceMetal.usedTilesRanges[2] || cellInfo.resourceValue == GlobalDataContainer.It.resourceMetal.usedTilesRanges2[2])
                {
                    desc = cachedTexts.getByIndex(7)?.getText() ?? desc;
                }

                desc = desc.Replace("<X>", GetFinalResourceValue(cellInfo.resourceValue).ToString());
            }
            else if (cellInfo.resource.type == GroundType.GroundTypeEnum.GTE_BLUE_CRYSTAL)
            {
                if (cellInfo.resourceValue == GlobalDataContainer.It.resourceBlueCrystal.usedTilesRanges[0] || cellInfo.resourceValue == GlobalDataContainer.It.resourceBlueCrystal.usedTilesRanges2[0])
                {
                    desc = cachedTexts.getByIndex(8)?.getText() ?? desc;
                }
                else if (cellInfo.resourceValue == GlobalDataContainer.It.resourceBlueCrystal.usedTilesRanges[1] || cellInfo.resourceValue == GlobalDataContainer.It.resourceBlueCrystal.usedTilesRanges2[1])
                {
                    desc = cachedTexts.getByIndex(9)?.getText() ?? desc;
                }
                else if (cellInfo.resourceValue == GlobalDataContainer.It.resourceBlueCrystal.usedTilesRanges[2] || cellInfo.resourceValue == GlobalDataContainer.It.resourceBlueCrystal.usedTilesRanges2[2])
                {
                    desc = cachedTexts.getByIndex(10)?.getText() ?? desc;
                }

                desc = desc.Replace("<X>", GetFinalResourceValue(cellInfo.resourceValue).ToString());
            }
            else if (cellInfo.resource.type == GroundType.GroundTypeEnum.GTE_GREEN_CRYSTAL)
            {
                if (cellInfo.resourceValue == GlobalDataContainer.It.resourceGreenCrystal.usedTilesRanges[0] || cellInfo.resourceValue == GlobalDataContainer.It.resourceGreenCrystal.usedTilesRanges2[0] || cellInfo.resourceValue == GlobalDataContainer.It.resourceGreenCrystal.usedTilesRanges3[0])
                {
                    desc = cachedTexts.getByIndex(11)?.getText() ?? desc;
                }
                else if (cellInfo.resourceValue == GlobalDataContainer.It.resourceGreenCrystal.usedTilesRanges[1] || cellInfo.resourceValue == GlobalDataContainer.It.resourceGreenCrystal.usedTilesRanges2[1] || cellInfo.resourceValue == GlobalDataContainer.It.resourceGreenCrystal.usedTilesRanges3[1])
                {
                    desc = cachedTexts.getByIndex(12)?.getText() ?? desc;
                }
                else if (cellInfo.resourceValue == GlobalDataContainer.It.resourceGreenCrystal.usedTilesRanges[2] || cellInfo.resourceValue == GlobalDataContainer.It.resourceGreenCrystal.usedTilesRanges2[2] || cellInfo.resourceValue == GlobalDataContainer.It.resourceGreenCrystal.usedTilesRanges3[2])
                {
                    desc = cachedTexts.getByIndex(13)?.getText() ?? desc;
                }

                desc = desc.Replace("<X>", GetFinalResourceValue(cellInfo.resourceValue).ToString());
            }

            return desc;
        }
    }
}
