/*
 * Lets the player drag a rectangle over the map and queue deconstruction for finished
 * constructions inside it. A left click records the world start point. While the button is held,
 * hellUpdate calls cancelOnDrag, which rebuilds toCheckPositions from the start point to the
 * current mouse position and resizes the selection frame. On release, each listed cell is loaded
 * into currentTile and passed to DeconstructFunction, and then the list is cleared. Hovering only
 * moves the single-tile cursor and tints it by canDeconstructAt.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;
using ZalvaTor.HellArchitect.UI.Map;

namespace ZalvaTor.HellArchitect.Map.Actions
{
    public class MapAction_Deconstruct : MapActionBase
    {
        
        [Header("Helper Visual")]
        private TileDynamicInfo currentTile;
        private bool isLeftButtonDown;

        private Vector2 _lastPos;
        private Vector2 startDragPosition;
        private Vector2 currentMousePos;
        
        /// <summary>
        /// Cells covered by the current drag rectangle. It is replaced on each update while
        /// dragging, then consumed and cleared on left release.
        /// </summary>
        private List<Vector2Int> toCheckPositions = new List<Vector2Int>();

        [Header("Selection Frame")]
    
        public SelectionFrame selectionFrame;
    
        public override void onActionInit()
        {
            base.onActionInit();
            selectionFrame.initFrame();
        }


        public override void onActionEnd()
        {
            base.onActionEnd();
            selectionFrame.disableFrame();
        }

        public override void onMouseMove(Vector2 pos)
        {
            base.onMouseMove(pos);
            setInfoMap(pos, 0);
            currentMousePos = pos;
        }

        public override void hellUpdate(float delta)
        {
            base.hellUpdate(delta);
            if (isLeftButtonDown && !isMouseOverGUI())
            {
                cancelOnDrag();
            }
            else
            {
                selectionFrame.setFrameToZero();
            }

            if (isMouseOverGUI())
            {
                visualTile.setVisible(false);
            }
            else
            {
                // A selection of one cell or none shows the single-tile cursor and zeroes the
                // frame; a larger selection hides the cursor.
                if (toCheckPositions.Count <= 1)
                {
                    visualTile.setVisible(true);
                    selectionFrame.setFrameToZero();
                }
                else
                {
                    visualTile.setVisible(false);
                }
            }
        }

        /// <summary>
        /// Requires a CONSTRUCTED cell with no devil on it (getDevilAt returns null), no current
        /// lock, and an interactable construction.
        /// </summary>
        private bool canDeconstructAt(TileDynamicInfo info)
        {
            bool? isDevil = constrManager.getDevilAt(info.pos);

            return info.cellInfo.constructionInfo.state == ConstructionMapInfo.ConstructState.CONSTRUCTED &&
                   !isDevil.HasValue &&
                   !constrManager.isCurrentlyLockedAt(info.pos) &&
                   constrManager.isInteractable(info.pos);
        }

        private void showVisualCanDeconstruct(TileDynamicInfo info)
        {
            visualTile.switchSpriteLayer(canDeconstructAt(info) ? 0 : 1);
        }

        protected override void showPanelInfo(Vector2 pos_, TileDynamicInfo info, SimpleInfoPanel panelHelper,
            Vector2 posW)
        {
            _lastPos = pos_;
            currentTile = info;

            panelsControler.setScreenPosition(pos_);
            visualTile.setPosition(info.pos);
            showVisualCanDeconstruct(info);
        }

        protected override void hidePanelInfo(SimpleInfoPanel panelHelper)
        {
            // Clearing currentTile stops a tile that is no longer hovered from being used. Unlike
            // the base method, this only toggles the panel off.
            currentTile = null;
            panelHelper.TogglePanel(false);
        }

        public override void onMouseUp(int button)
        {
            base.onMouseUp(button);
            if (button == 0)
            {
                isLeftButtonDown = false;

                foreach (var pos in toCheckPositions)
                {
                    // currentTile is reused as the input for each cell, overwriting the hovered
                    // tile.
                    currentTile = mapInfo.map.getTileInfo(pos);
                    DeconstructFunction();
                }

                toCheckPositions.Clear();
            }
        }


        public override void onMouseClick(int button)
        {
            base.onMouseClick(button);
            if (isMouseOverGUI())
            {
                return;
            }

            if (button == 1)
            {
                interactionController.setDefaultAction();
            }

            if (button == 0)
            {
                isLeftButtonDown = true;

                // The start point is stored in world space, converted from the last screen
                // position that onMouseMove recorded.
                startDragPosition = camMgr.getMainNativeCamera().ScreenToWorldPoint(new Vector3(currentMousePos.x, currentMousePos.y, 0f));
            }

        }


        /// <summary>
        /// Validates the cell, looks up its construction and skips any construction with
        /// lockDeconstruction set.
        /// </summary>
        private void DeconstructFunction()
        {
            if (currentTile == null)
                return;

            if (!canDeconstructAt(currentTile))
                return;

            showVisualCanDeconstruct(currentTile);
            var constr = constrManager.getConstructionByPos(currentTile.pos);
            if (!constr)
            {
                return;
            }

            if (constr.construct.lockDeconstruction)
                return;
            
            // With the wrecking ball active, the construction is refunded, finished, given the
            // upgrade effect and removed at once, with no sims involved.
            if (GlobalDataContainer.It.ArtifactsController.WreckingBallActive)
            {
                GlobalDataContainer.It.resourcesControl.addResources(constr.construct.desc, constr);
                constr.DeconstructFinishHandler();
                GlobalDataContainer.It.constrMgr.playUpgradeFX(constr);
                GlobalDataContainer.It.constrMgr.removeConstruction(constr);
                return;
            }
            
            var posList = constr.construct.getDeconstructionPositions(constr.pos);
            if (!marksController.canAddGroupAt(posList))
                return;

            // Otherwise a DECONSTRUCT group mark covers the deconstruction positions, and a sim
            // command is created and assigned to it after the construction requests
            // deconstruction.
            var mark = marksController.addNewGroup(posList, CommandType.DECONSTRUCT);
            var cmd = charsMgr.createDeconstruct(constr);
            constr.RequestDeconstruction();
            GlobalDataContainer.It.mapTaskPriorityController.addBuildingPriorityTask(mark, constr.construct);

            mark.assignCommand(cmd);
        }


        public void cancelOnDrag()
        {
            var end = (Vector2)camMgr.getMainNativeCamera().ScreenToWorldPoint(new Vector3(currentMousePos.x, currentMousePos.y, 0f));
            toCheckPositions = getToCheckPositions(startDragPosition, end);
        }

        /// <summary>
        /// Casts each corner to int and clamps the result to the map. For example, start (2.7, 5.2)
        /// and end (0.4, 3.9) give x 0..2 and y 3..5, which is 9 cells.
        /// </summary>
        private List<Vector2Int> getToCheckPositions(Vector2 start, Vector2 end)
        {
            selectionFrame.setFramePosition(start);
            selectionFrame.setDigFrameSize(end.x - start.x, start.y - end.y);
            var minX = (int) Mathf.Min(start.x, end.x);
            var maxX = (int) Mathf.Max(start.x, end.x);
            var minY = (int) Mathf.Min(start.y, end.y);
            var maxY = (int) Mathf.Max(start.y, end.y);
            var mapW = GlobalDataContainer.It.mainSettings.gameMapWidth;
            var mapH = GlobalDataContainer.It.mainSettings.gameMapHeight;

            minX = Mathf.Max(minX, 0);
            // Upper bounds clamp to the last index, since the loops below include them.
            maxX = Mathf.Min(maxX, mapW - 1);
            minY = Mathf.Max(minY, 0);
            maxY = Mathf.Min(maxY, mapH - 1);

            var positions = new List<Vector2Int>();
            
            for (int i = minX; i <= maxX; i++)
            {
                for (int j = minY; j <= maxY; j++)
                {
                    positions.Add(new Vector2Int(i, j));
                }
            }

            // The counts are inclusive, so that example reports a 3 by 3 frame.
            selectionFrame.setDigFrameCount(1 + maxX - minX, 1 + maxY - minY, Vector2.Distance(start, end));
            return positions;
        }
    }
}
