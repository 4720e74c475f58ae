/*
 * Places the currently selected construction on the tile under the cursor. Mouse movement passes
 * through setInfoMap and showPanelInfo, which snap the cursor to a tile, pin one axis if a drag
 * lock is active, move the outline and footprint preview, and tint each footprint cell as
 * buildable or not. A left click runs a chain of checks: count limit, terrain, sims on blocking
 * cells, resources and room for marks. It then clears conflicting marks and either queues dig
 * marks, adds a build mark with a sim command, or adds the construction directly. While the button
 * is held, hellUpdate repeats placement through buildOnDrag for drag-buildable constructions.
 * showPanelInfo writes currentTile and _lastPos, and the click and drag paths read them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;
using ZalvaTor.HellArchitect.UI.Map;
using Color = UnityEngine.Color;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Vector2Int = UnityEngine.Vector2Int;

namespace ZalvaTor.HellArchitect.Map.Actions
{
    public class MapAction_Construct : MapActionBase
    {
        [Header("Selection Frame")]
        public ResourcesController resourcesControl;
        [Header("Constructions control")]
        public ConstructionsController constrControler;
        [Header("Helper Visual")] public VisualHelperGroup visualGroup;
        public VisualHelper currentBuildingOutline;

        private List<MapMark> marksList = new List<MapMark>();

        /// <summary>
        /// Tile under the cursor after any axis lock is applied. Each placement path refreshes it
        /// first, and hidePanelInfo sets it to null.
        /// </summary>
        private TileDynamicInfo currentTile;
        /// <summary>
        /// Set on a left click and cleared on left release, onActionInit and onActionEnd. While it
        /// is true, hellUpdate calls buildOnDrag every update.
        /// </summary>
        private bool isLeftButtonDown;

        /// <summary>
        /// Toggled through the command handler. When on, the two drag paths add the construction
        /// already finished, with no digging, sims or resource cost. onMouseClick does not read it.
        /// </summary>
        private bool _debugConstruct;
        /// <summary>
        /// Axis locks copied from the construction when a left click starts. _AnyLock is true when
        /// either lock is set. All three stay set until the left button is released.
        /// </summary>
        private bool _AnyLock;
        private bool _HorizontalLock;
        private bool _VerticalLock;
        /// <summary>
        /// Last cursor screen position after locking. Because the locked axis is read back from
        /// this value, a locked drag keeps the row or column the cursor was on when the click
        /// started.
        /// </summary>
        private Vector2 _lastPos;

        protected override void Awake()
        {
            base.Awake();
            // Registers this instance's [CommandHandler] methods, such as SetDebugConstruct.
            // OnDestroy unregisters them so the destroyed object does not stay registered.
            CommandHandlers.RegisterCommandHandlers(this);
        }

        private void OnDestroy()
        {
            CommandHandlers.UnregisterCommandHandlers(this);
        }

        [CommandHandler]
        public void SetDebugConstruct(bool isOn)
        {
            _debugConstruct = isOn;
        }

        public void reopenConstructSelectMenu()
        {
            constrControler.showConstructionPanel();
        }


        protected override void Update()
        {
            base.Update();
            // Re-enables the cursor every frame while this action is the active one.
            if (interactionController != null && interactionController.currentMapAction.type == type && cursorUI != null)
            {
                cursorUI.enabled = true;
            }
        }


        public override void onActionInit()
        {
            base.onActionInit();
            // Starts with nothing selected and the selection panel open. Clearing sprite layer 0
            // removes any previous building preview until setCurrentConstruction supplies a new
            // one.
            visualGroup.hideAll();
            constrControler.setCurrentConstruction(null);
            constrControler.showConstructionPanel();
            currentBuildingOutline.layersSprites[0] = null;
            currentBuildingOutline.switchSpriteLayer(0);
            isLeftButtonDown = false;

            marksList.Clear();
        }


        public override void onActionEnd()
        {
            base.onActionEnd();
            visualGroup.hideAll();
            marksList.Clear();
            currentBuildingOutline.setVisible(false);
            currentBuildingOutline.layersSprites[0] = null;
            currentBuildingOutline.switchSpriteLayer(0);
            isLeftButtonDown = false;

            constrControler.setCurrentConstruction(null);
        }

        public override void onActionReInit()
        {
            // Re-entering the action only reopens the menu and keeps the current selection and
            // drag state.
            reopenConstructSelectMenu();
        }


        public override void onMouseMove(Vector2 pos)
        {
            base.onMouseMove(pos);
            setInfoMap(pos);
        }

        /// <summary>
        /// Hides every preview; the next showPanelInfo redraws them at the cursor. Only a
        /// SpriteConstruction supplies a preview sprite. For any other type layer 0 is set to null,
        /// so the outline shows nothing.
        /// </summary>
        public virtual void setCurrentConstruction(BaseConstruction constr)
        {
            constrControler.setCurrentConstruction(constr);
            visualTile.setVisible(false);
            visualGroup.hideAll();
            currentBuildingOutline.setVisible(false);
            currentBuildingOutline.layersSprites[0] = (constr as SpriteConstruction)?.getPrepareSprite(null);
            currentBuildingOutline.switchSpriteLayer(0);
        }

        /// <summary>
        /// Walks the 8x8 footprint mask, where row i maps to y + i and column j to x + j. The mask
        /// index is i*8+j, so row 1, column 2 is entry 10. A cell passes if it can be
        /// building-replaced or ground-replaced; otherwise it must pass the above-ground test, with
        /// i == 0 marking the bottom row. A single failing cell fails the whole footprint.
        /// </summary>
        private bool canBuildAboveGroundAt(TileDynamicInfo info)
        {
            var constr = constrControler.getCurrentConstruction();
            var desc = constr.getConstrElements();
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (desc.constructionSize[(i * 8) + j])
                    {
                        var b1 = mapInfo.map.canBuildReplace(info.pos.x + j, info.pos.y + i, constr);
                        var b2 = mapInfo.map.canGroundReplace(info.pos.x + j, info.pos.y + i, constr);
                        if (!b1 && !b2)
                        {
                            if (!mapInfo.map.canBuildAboveGroundAt(info.pos.x + j, info.pos.y + i, constr, i == 0))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Uses the same footprint walk as canBuildAboveGroundAt, but cells that cannot be replaced
        /// must pass the underground test instead.
        /// </summary>
        private bool canBuildUndergroundAt(TileDynamicInfo info)
        {
            var constr = constrControler.getCurrentConstruction();
            var desc = constr.getConstrElements();
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (desc.constructionSize[(i * 8) + j])
                    {
                        var b1 = mapInfo.map.canBuildReplace(info.pos.x + j, info.pos.y + i, constr);
                        var b2 = mapInfo.map.canGroundReplace(info.pos.x + j, info.pos.y + i, constr);
                        if (!b1 && !b2)
                        {
                            if (!mapInfo.map.canBuildUndergroundAt(info.pos.x + j, info.pos.y + i, constr, i == 0))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fails only when a cell set in both the size mask and the block map has a sim on it.
        /// Cells in the footprint but not in the block map may stay occupied.
        /// </summary>
        private bool canBuildSimTest(TileDynamicInfo info)
        {
            var desc = constrControler.getCurrentConstruction().getConstrElements();
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (desc.constructionSize[(i * 8) + j])
                    {
                        if (desc.constructionBlockmap[(i * 8) + j] &&
                            GlobalDataContainer.It.charsMgr.AnySimOnPos(info.pos.x + j, info.pos.y + i))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Collects the world coordinates of footprint cells that are neither dug nor empty.
        /// Callers use this list both to reject lockBuildInDirt constructions and to place dig
        /// marks.
        /// </summary>
        private List<Vector2Int> GetCellsToDig(TileDynamicInfo info)
        {
            var toDig = new List<Vector2Int>();
            var desc = constrControler.getCurrentConstruction().getConstrElements();
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (desc.constructionSize[(i * 8) + j])
                    {
                        int posX = info.pos.x + j;
                        int posY = info.pos.y + i;

                        var cell = mapInfo.map.GetCellAt(posX, posY);

                        if (cell.digged == false && !cell.isEmpty())
                        {
                            toDig.Add(new Vector2Int(posX, posY));
                        }
                    }
                }
            }

            return toDig;
        }

        /// <summary>
        /// For each cell that can take a mark, can be dug and is not locked, adds a single DIG mark
        /// with its own dig command. Other cells are skipped silently. The input list is returned
        /// unchanged, so a caller's Count covers every cell needing digging, not only the marks
        /// actually added.
        /// </summary>
        private List<Vector2Int> DigOnBuilding(List<Vector2Int> cellsToDig)
        {
            foreach (var at in cellsToDig)
            {
                if (marksController.canAddAt(at.x, at.y) && mapInfo.map.canDigAt(at.x, at.y) &&
                    !mapInfo.map.isLockedAt(at))
                {
                    var digMark = marksController.addNewSingle(at.x, at.y, CommandType.DIG);
                    var cmd = charsMgr.createDigAt(new Vector2Int(at.x, at.y));
                    digMark.assignCommand(cmd);
                    // Dig marks get priority 8 and their commands subpriority 1; build marks
                    // elsewhere get priority 9.
                    digMark.priority = 8;
                    cmd.subpriority = 1;
                    GlobalDataContainer.It.mapTaskPriorityController.addTask(digMark);
                }
            }

            return cellsToDig;
        }


        /// <summary>
        /// A maxCountOnMap of zero or less means no limit. Otherwise, for example, a limit of 2
        /// with 2 already constructed blocks placement, while 1 constructed allows it.
        /// </summary>
        private bool CanBuildBecauseCount(BaseConstruction c)
        {
            if (c.maxCountOnMap <= 0)
                return true;

            return GlobalDataContainer.It.constrMgr.getConstructedCount(c.constructionID) < c.maxCountOnMap;
        }

        /// <summary>
        /// Tints each footprint cell, using layer 0 for buildable and layer 1 for not. A cell
        /// counts as buildable if it can be building-replaced or ground-replaced. Otherwise it
        /// needs the count limit to allow it, the above-ground or underground test to pass, and
        /// room for a mark. The underground test is skipped for lockBuildInDirt. A sim on a
        /// block-map cell overrides this to unbuildable.
        /// </summary>
        private void showVisualCanBuild(TileDynamicInfo info)
        {
            var constr = constrControler.getCurrentConstruction();
            var desc = constr.getConstrElements();
            currentBuildingOutline.setVisible(true);
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (desc.constructionSize[(i * 8) + j])
                    {
                        var b1 = mapInfo.map.canBuildAboveGroundAt(info.pos.x + j, info.pos.y + i, constr, i == 0);
                        var b2 = !constr.lockBuildInDirt &&
                                 mapInfo.map.canBuildUndergroundAt(info.pos.x + j, info.pos.y + i, constr, i == 0);
                        var b4 = marksController.canAddAt(info.pos.x + j, info.pos.y + i);
                        var b5 = mapInfo.map.canBuildReplace(info.pos.x + j, info.pos.y + i, constr);
                        var b6 = mapInfo.map.canGroundReplace(info.pos.x + j, info.pos.y + i, constr);
                        var b3 = b6 || b5 || (CanBuildBecauseCount(constr) && (b1 || b2) && b4);

                        if (b3 && desc.constructionBlockmap[(i * 8) + j] &&
                            GlobalDataContainer.It.charsMgr.AnySimOnPos(info.pos.x + j, info.pos.y + i))
                            b3 = false;


                        if (b3)
                        {
                            // Indices are relative to visualGroup, which showPanelInfo has already
                            // moved to the origin tile.
                            visualGroup.setVisibleAt(i, j, Color.white, true);
                        }
                        else
                        {
                            visualGroup.setVisibleAt(i, j, Color.white, true, 1);
                        }
                    }
                }
            }
        }


        protected override void setInfoMap(Vector2 pos_, int panelIndex = 0)
        {
            // With nothing selected, the panel is hidden instead of running the base update, which
            // also sets currentTile to null.
            if (constrControler.getCurrentConstruction() == null)
            {
                SimpleInfoPanel panelInfo = panelsControler.getInfoPanel(panelIndex);
                hidePanelInfo(panelInfo);
                return;
            }

            base.setInfoMap(pos_, panelIndex);
        }

        protected override void showPanelInfo(Vector2 pos_, TileDynamicInfo info, SimpleInfoPanel panelHelper,
            Vector2 posW)
        {
            // A vertical lock keeps the old y and a horizontal lock keeps the old x. If both flags
            // are set, the vertical lock wins.
            if (_AnyLock)
            {
                if (_VerticalLock)
                {
                    pos_ = new Vector2(pos_.x, _lastPos.y);
                }
                else if (_HorizontalLock)
                {
                    pos_ = new Vector2(_lastPos.x, pos_.y);
                }
            }

            _lastPos = pos_;
            
            // The tile is recomputed from the locked position instead of being taken from info, so
            // the preview and later placements follow the locked axis.
            currentTile = refreshTile(_lastPos);

            panelsControler.setScreenPosition(pos_);
            visualGroup.transform.position = new Vector3((float) currentTile.pos.x, (float) currentTile.pos.y, 0f);
            currentBuildingOutline.transform.position = new Vector3((float) currentTile.pos.x, (float) currentTile.pos.y, 0f);
            showVisualCanBuild(currentTile);
        }

        protected override void hidePanelInfo(SimpleInfoPanel panelHelper)
        {
            currentTile = null;
            base.hidePanelInfo(panelHelper);
        }

        public override void onMouseUp(int button)
        {
            base.onMouseUp(button);
            // Only a left release ends drag building and drops the axis locks.
            if (button == 0)
            {
                _AnyLock = false;
                _HorizontalLock = false;
                _VerticalLock = false;
                isLeftButtonDown = false;
            }
        }

        public override void hellUpdate(float delta)
        {
            base.hellUpdate(delta);

            if (isLeftButtonDown && !isMouseOverGUI())
            {
                var currentConstruction = constrControler.getCurrentConstruction();
                // Returning here also skips the visibility update below for this tick.
                if (currentConstruction == null) return;

                if (currentConstruction.canBeBuildByDrag)
                {
                    buildOnDrag(currentConstruction);
                }
            }

            // Over the GUI every preview is hidden; away from it the previews are shown again and
            // redrawn by the next showPanelInfo.
            if (isMouseOverGUI())
            {
                visualTile.setVisible(false);
                currentBuildingOutline.setVisible(false);
                visualGroup.hideAll();
            }
            else
            {
                visualTile.setVisible(true);
                currentBuildingOutline.setVisible(true);
                if (constrControler.getCurrentConstruction() == null)
                {
                    cursorUI.enabled = true;
                }
            }
        }

        /// <summary>
        /// Runs every update while dragging. It refreshes the tile from _lastPos and applies most
        /// of the same checks as onMouseClick. The terrain check passes if either the underground
        /// or the above-ground footprint test passes.
        /// </summary>
        public void buildOnDrag(BaseConstruction currentConstruction)
        {
            currentTile = refreshTile(_lastPos);
            if (currentTile == null)
                return;

            if (!canBuildUndergroundAt(currentTile) && !canBuildAboveGroundAt(currentTile))
                return;

            if (!CanBuildBecauseCount(currentConstruction))
                return;

            if (!canBuildSimTest(currentTile))
                return;

            if (!resourcesControl.canBuild(currentConstruction, currentTile.pos + currentConstruction.centerPoint))
                return;

            showVisualCanBuild(currentTile);
            var posList = currentConstruction.getConstructionPositions(currentTile.pos);

            // Marks on the footprint are erased before canAddGroupAt, so the group check sees
            // those cells empty.
            foreach (var pos in posList)
            {
                var existingMark = marksController.getMarkAt((int) pos.x, (int) pos.y);
                if (existingMark != null)
                {
                    marksController.tryEraseAt(existingMark.index);
                }
            }

            if (!marksController.canAddGroupAt(posList))
                return;

            if (_debugConstruct)
            {
                // Debug placement adds the construction and marks it built at once, skipping
                // digging, sims and resource cost.
                var constr = GlobalDataContainer.It.constrMgr.addConstruction(currentTile.pos, currentConstruction);
                constr.resetWorkPointsToMax();
                constr.setAsBuild();
            }
            else
            {
                var cellsToDig = GetCellsToDig(currentTile);
                // Constructions that cannot be built in dirt are rejected while any footprint cell
                // is still undug.
                if (currentConstruction.lockBuildInDirt && cellsToDig.Count > 0)
                    return;

                // A construction named "Dirt" cannot be placed while a sim stands on the origin
                // tile.
                if (currentConstruction.constructionName.Equals("Dirt") &&
                    GlobalDataContainer.It.charsMgr.AnySimOnPos(currentTile.pos.x, currentTile.pos.y))
                    return;

                var digPos = DigOnBuilding(cellsToDig);

                // Nothing needs digging, so the construction goes straight to a build mark or an
                // immediate add, depending on needSimToBuild.
                if (digPos.Count == 0)
                {
                    handleConstructingBySimsNeeded(currentConstruction, posList);
                }
                else
                {
                    if (!currentConstruction.lockBuildInDirt)
                    {
                        // When the origin can be ground-replaced, building proceeds alongside the
                        // dig marks. Otherwise the construction is added and given its dig cells,
                        // its footprint and its origin, and it creates its own dig outline.
                        if (mapInfo.map.canGroundReplace(currentTile.pos.x, currentTile.pos.y, currentConstruction))
                        {
                            handleConstructingBySimsNeeded(currentConstruction, posList);
                        }
                        else
                        {
                            var constr =
                                GlobalDataContainer.It.constrMgr.addConstruction(currentTile.pos, currentConstruction);
                            constr._ToDigPos = digPos.ToArray();
                            constr._ToDigPos2 = posList.ToArray();
                            constr._ToDigCmdPos = new Vector2(currentTile.pos.x, currentTile.pos.y);
                            constr.CreateDigOutline(currentConstruction);
                        }
                    }
                }

                // Resources are deducted on every non-debug placement that gets this far,
                // including the case where the construction waits for digging.
                resourcesControl.decreaseResourcesForBuild(currentConstruction);
            }
        }

        /// <summary>
        /// Simpler drag placement. It uses currentTile as it is and checks only the above-ground
        /// test, resources and room for marks. It does no tile refresh, count limit, sim test, mark
        /// clearing or digging.
        /// </summary>
        public void buildOnDrag2(BaseConstruction currentConstruction)
        {
            if (currentTile != null && canBuildAboveGroundAt(currentTile))
            {
                if (!resourcesControl.canBuild(currentConstruction, currentTile.pos + currentConstruction.centerPoint))
                    return;

                showVisualCanBuild(currentTile);
                var posList = currentConstruction.getConstructionPositions(currentTile.pos);

                if (marksController.canAddGroupAt(posList))
                {
                    if (_debugConstruct)
                    {
                        var constr = GlobalDataContainer.It.constrMgr.addConstruction(currentTile.pos,
                            currentConstruction);
                        constr.resetWorkPointsToMax();
                        constr.setAsBuild();
                    }
                    else
                    {
                        handleConstructingBySimsNeeded(currentConstruction, posList);
                        resourcesControl.decreaseResourcesForBuild(currentConstruction);
                    }
                }
            }
        }

        /// <summary>
        /// Reads currentTile, so callers must refresh it first. With needSimToBuild it adds a group
        /// BUILD mark, registers it with the priority controller and assigns a construct command.
        /// Without it the construction is added and set to constructing immediately, and a
        /// DevilObject starts its update.
        /// </summary>
        private void handleConstructingBySimsNeeded(BaseConstruction currentConstruction, List<Vector2> positions)
        {
            if (currentConstruction.desc.needSimToBuild)
            {
                var buildMark = marksController.addNewGroup(positions, CommandType.BUILD);
                buildMark.priority = 9;
                GlobalDataContainer.It.mapTaskPriorityController.addBuildingPriorityTask(buildMark, currentConstruction);

                var cmd = charsMgr.createConstructAt(currentTile.pos, currentConstruction, false);
                buildMark.assignCommand(cmd);
                buildMark.priority = 9;
            }
            else
            {
                var constr = GlobalDataContainer.It.constrMgr.addConstruction(currentTile.pos, currentConstruction);
                constr.setAsConstructing(false);
                DevilObject devil = constr as DevilObject;
                if (devil != null)
                {
                    devil.StartUpdate();
                }
            }
        }

        public override void onMouseClick(int button)
        {
            base.onMouseClick(button);
            if (isMouseOverGUI())
            {
                return;
            }

            // A right click returns to the default action.
            if (button == 1)
            {
                interactionController.setDefaultAction();
            }

            if (button == 0)
            {
                var currentConstruction = constrControler.getCurrentConstruction();
                if (currentConstruction == null)
                {
                    return;
                }

                // A devil needs a valid tile that passes the above-ground test before anything
                // else runs, including the drag state below.
                if (currentConstruction.isDevil && (currentTile == null || !canBuildAboveGroundAt(currentTile)))
                {
                    return;
                }

                // Locks are set before validation, so a drag that starts on an invalid tile still
                // keeps its axis.
                if (currentConstruction.canBeBuildByDrag)
                {
                    _HorizontalLock = currentConstruction.buildByDragHorizontalLock;
                    _VerticalLock = currentConstruction.buildByDragVerticalLock;
                    _AnyLock = _HorizontalLock || _VerticalLock;
                }
                else
                {
                    _AnyLock = false;
                    _HorizontalLock = false;
                    _VerticalLock = false;
                }

                // This is set before the checks below, so hellUpdate begins drag building even if
                // this first placement fails.
                isLeftButtonDown = true;

                currentTile = refreshTile(_lastPos);
                if (currentTile == null)
                    return;

                if (!CanBuildBecauseCount(currentConstruction))
                    return;

                // Non-devils must pass the underground footprint test; devils already passed the
                // above-ground test.
                if (!currentConstruction.isDevil && !canBuildUndergroundAt(currentTile))
                    return;

                if (!canBuildSimTest(currentTile))
                    return;

                var constrOffset = currentTile.pos + currentConstruction.centerPoint;
                if (!resourcesControl.canBuild(currentConstruction, constrOffset, true))
                    return;

                showVisualCanBuild(currentTile);
                var posList = currentConstruction.getConstructionPositions(currentTile.pos);

                // Clears marks on the footprint, then, for ground-locking constructions, marks
                // just below its bottom row, so the group mark can be added.
                RemoveMakrsAtConstruction(posList);

                RemoveMarksUnderConstruction(currentConstruction, posList);

                if (!marksController.canAddGroupAt(posList))
                    return;

                var cellsToDig = GetCellsToDig(currentTile);
                if (currentConstruction.lockBuildInDirt && cellsToDig.Count > 0)
                    return;

                if (currentConstruction.constructionName.Equals("Dirt") &&
                    GlobalDataContainer.It.charsMgr.AnySimOnPos(currentTile.pos.x, currentTile.pos.y))
                    return;

                var digPos = DigOnBuilding(cellsToDig);

                if (digPos.Count == 0)
                {
                    handleConstructingBySimsNeeded(currentConstruction, posList);

                    // A placed devil ends the action and returns to the default action, but only
                    // when no digging was needed.
                    if (currentConstruction.isDevil)
                    {
                        onActionEnd();
                        interactionController.setDefaultAction();
                    }
                }
                else
                {
                    if (!currentConstruction.lockBuildInDirt)
                    {
                        if (mapInfo.map.canGroundReplace(currentTile.pos.x, currentTile.pos.y, currentConstruction))
                        {
                            handleConstructingBySimsNeeded(currentConstruction, posList);
                        }
                        else
                        {
                            var constr =
                                GlobalDataContainer.It.constrMgr.addConstruction(currentTile.pos, currentConstruction);
                            constr._ToDigPos = digPos.ToArray();
                            constr._ToDigPos2 = posList.ToArray();
                            constr._ToDigCmdPos = new Vector2(currentTile.pos.x, currentTile.pos.y);
                            constr.CreateDigOutline(currentConstruction);
                        }
                    }
                }

                resourcesControl.decreaseResourcesForBuild(currentConstruction);
            }
        }

        /// <summary>
        /// Erases any mark found on each footprint cell, the same loop buildOnDrag runs inline.
        /// </summary>
        private void RemoveMakrsAtConstruction(List<Vector2> positions)
        {
            foreach (var pos in positions)
            {
                var existingMark = marksController.getMarkAt((int) pos.x, (int) pos.y);
                if (existingMark != null)
                {
                    marksController.tryEraseAt(existingMark.index);
                }
            }
        }


        /// <summary>
        /// Applies only to lockGround constructions. For footprint cells on the origin row, any
        /// non-BUILD mark in the cell at y - 1 is erased. A DIG mark there is kept when a
        /// construction occupies that cell, and the method then returns without checking the
        /// remaining cells.
        /// </summary>
        private void RemoveMarksUnderConstruction(BaseConstruction currentConstruction, List<Vector2> positions)
        {
            if (!currentConstruction.lockGround)
                return;

            foreach (var pos in positions)
            {
                if (pos.y == currentTile.pos.y)
                {
                    var underMark = marksController.getMarkAt((int) pos.x, (int) pos.y - 1);

                    if (underMark != null && underMark.commandType is not CommandType.BUILD)
                    {
                        if (underMark.commandType is CommandType.DIG)
                        {
                            var constr =
                                GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2((int) pos.x,
                                    (int) pos.y - 1));
                            if (constr != null)
                            {
                                return;
                            }
                        }

                        marksController.tryEraseAt(underMark.index);
                    }
                }
            }
        }
    }
}
