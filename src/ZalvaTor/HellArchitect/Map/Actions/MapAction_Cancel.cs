/*
 * Implements a cancel tool for the map: dragging with the left button selects a rectangle of
 * tiles, and releasing it removes the constructions and marks on those tiles. onMouseMove keeps
 * the last screen position of the cursor, and onMouseClick turns it into the world-space start of
 * the drag. While the button is held, hellUpdate calls cancelOnDrag every frame, which rebuilds
 * toCheckPositions through getToCheckPositions and also sizes the selection frame. onMouseUp then
 * processes that list and clears it. A right click hands control back to the default action.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.UI.Map;

namespace ZalvaTor.HellArchitect.Map.Actions {
    public class MapAction_Cancel : MapActionBase {
        [Header("Selection Frame")]
        public SelectionFrame selectionFrame;
        /// <summary>
        /// Set by a left click and cleared on left release; while it is true, the tile rectangle is
        /// recomputed every frame.
        /// </summary>
        private bool isLeftButtonDown;
        private Vector2 startDragPosition;
        /// <summary>
        /// Kept in screen space and only converted to world space when a drag starts or is updated.
        /// </summary>
        private Vector2 currentMousePos;
        /// <summary>
        /// Tiles under the current drag rectangle: rebuilt every frame during a drag, consumed on
        /// release, then emptied.
        /// </summary>
        private List<Vector2Int> toCheckPositions = new List<Vector2Int>();
        public override void onActionInit() {
            base.onActionInit();
            selectionFrame.initFrame();
        }

        public override void onActionEnd() {
            base.onActionEnd();
            selectionFrame.disableFrame();
        }

        //======VISUAL_BASE=========
        public override void onMouseMove(Vector2 pos) {
            base.onMouseMove(pos);
            setInfoMap(pos,0);
            currentMousePos = pos;
        }

        /// <summary>
        /// Does not fill the info panel; it only moves the panel to the cursor and snaps the tile
        /// highlight to the hovered tile.
        /// </summary>
        protected override void showPanelInfo(Vector2 pos_, TileDynamicInfo info, SimpleInfoPanel panelHelper, Vector2 posW) {
            panelsControler.setScreenPosition(pos_);

            visualTile.setPosition((Vector2)info.pos);
        }

        protected override void hidePanelInfo(SimpleInfoPanel panelHelper) {
            panelHelper.TogglePanel(false);
        }

        public override void onMouseUp(int button) {
            base.onMouseUp(button);
            if (button == 0) {
                isLeftButtonDown = false;

                // When a tile holds no construction of its own, a construction on the tile above
                // is taken instead if it has to be in the air. For example, an empty (5,3) under a
                // hanging construction at (5,4) destroys that construction.
                foreach (Vector2Int pos in toCheckPositions) {
                    ConstructionObject c = GlobalDataContainer.It.constrMgr.getConstructionByPos(pos);
                    if (c == null) {
                        ConstructionObject c2 = GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2(pos.x, pos.y + 1));
                        if (c2 != null) {
                            if (c2.construct.hasToBeInAir) {
                                c = c2;
                            }
                        }
                    }
                    // Erasing is skipped only when all of these hold: the tile above holds a
                    // floor- or platform-standing construction, this cell is being built or
                    // prepared with a construction whose ReplaceConstrGroup is 2, and the cell is
                    // dug.
                    bool eraseRequest = true;
                    // The isValidIndex check keeps tiles in the top row from reading past the map.
                    if (GlobalDataContainer.It.mapInfo.map.isValidIndex(pos.x, pos.y + 1)) {
                        ConstructionObject upperConstr = GlobalDataContainer.It.constrMgr.getConstructionByPos(new Vector2(pos.x, pos.y + 1));
                        if (upperConstr != null) {
                            if (upperConstr.construct.canStandOnFloor || upperConstr.construct.canStandOnPlatform) {
                                GroundCellHolder gc = GlobalDataContainer.It.mapInfo.map.GetCellAt(pos.x, pos.y);
                                ConstructionMapInfo constrInfo = gc.constructionInfo;
                                if (constrInfo.state == ConstructionMapInfo.ConstructState.CONSTRUCTING ||
                                    constrInfo.state == ConstructionMapInfo.ConstructState.PREPARE_BUILD) {
                                    SpriteConstruction contructionObject = GlobalDataContainer.It.mainSettings.AllBuildings.getConstructionByID(constrInfo.constructionID);
                                    if (contructionObject != null) {
                                        if (contructionObject.desc.ReplaceConstrGroup == 2) {
                                            if (gc.digged) {
                                                eraseRequest = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The construction is destroyed together with its dig, and the mark is erased
                    // with byMapAction set so that build costs are refunded.
                    if (eraseRequest) {
                        if (c != null) {
                            c.DestroyAndCancelDig();
                        }
                        marksController.tryEraseAt(pos,true);
                    }
                }
                // Emptying the list lets hellUpdate show the single-tile highlight again, and the
                // next drag starts fresh.
                toCheckPositions.Clear();
            }
        }

        public override void hellUpdate(float delta) {
            base.hellUpdate(delta);
            // The frame collapses whenever the button is up or the cursor is over the GUI.
            if (isLeftButtonDown && !isMouseOverGUI()) {
                cancelOnDrag();
            } else {
                selectionFrame.setFrameToZero();
            }

            if (isMouseOverGUI()) {
                visualTile.setVisible(false);
            } else {
                // With more than one selected tile, the frame replaces the single-tile highlight;
                // with zero or one, the highlight shows and the frame is zeroed.
                if (toCheckPositions.Count > 1) {
                    visualTile.setVisible(false);
                } else {
                    visualTile.setVisible(true);
                    selectionFrame.setFrameToZero();
                }
            }

        }

        /// <summary>
        /// The frame is anchored at start, and its size uses signed differences (x as end minus
        /// start, y as start minus end), so the drag direction sets the sign. Bounds are truncated
        /// by the int casts. For example, start (2.7, 5.2) and end (4.1, 3.9) give x 2..4 and y
        /// 3..5, which is 9 tiles.
        /// </summary>
        private List<Vector2Int> getToCheckPositions(Vector2 start, Vector2 end) {
            selectionFrame.setFramePosition(start);
            selectionFrame.setDigFrameSize(end.x - start.x, start.y - end.y);

            int startX = (int)Mathf.Min(start.x, end.x);
            int endX = (int)Mathf.Max(start.x, end.x);
            int startY = (int)Mathf.Min(start.y, end.y);
            int endY = (int)Mathf.Max(start.y, end.y);

            int width = GlobalDataContainer.It.mainSettings.gameMapWidth;
            int height = GlobalDataContainer.It.mainSettings.gameMapHeight;

            startX = Mathf.Max(startX, 0);
            // Upper bounds are clamped to width-1 and height-1, since the loops below run
            // inclusive of them.
            endX = Mathf.Min(endX, width - 1);
            startY = Mathf.Max(startY, 0);
            endY = Mathf.Min(endY, height - 1);

            List<Vector2Int> targetList = new List<Vector2Int>();

            for (int i = startX; i <= endX; i++) {
                for (int j = startY; j <= endY; j++) {
                    targetList.Add(new Vector2Int(i, j));
                }
            }
            // The counts are inclusive, so the example above gives 3 by 3. A drag that lies fully
            // off the map leaves end below start, which gives zero or negative counts and an empty
            // list.
            selectionFrame.setDigFrameCount((1 + endX - startX), (1 + endY - startY), Vector2.Distance(start, end));
            return targetList;
        }

        public void cancelOnDrag() {
            // The last screen position stored by onMouseMove is converted with z 0 and becomes the
            // moving corner of the drag.
            Vector2 pos = (Vector2)camMgr.getMainNativeCamera().ScreenToWorldPoint(new Vector3(currentMousePos.x, currentMousePos.y, 0));
            toCheckPositions = getToCheckPositions(startDragPosition, pos);
        }

        public override void onMouseClick(int button) {
            base.onMouseClick(button);
            // The right button leaves this tool, and the left button starts a drag from the
            // cursor's world position.
            if (button == 1) {
                interactionController.setDefaultAction();
            } else if (button == 0) {
                isLeftButtonDown = true;
                startDragPosition = (Vector2)camMgr.getMainNativeCamera().ScreenToWorldPoint(new Vector3(currentMousePos.x, currentMousePos.y, 0)); ;
            }
        }
    }
}
