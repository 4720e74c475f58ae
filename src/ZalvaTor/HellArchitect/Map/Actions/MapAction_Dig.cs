/*
 * Provides the map's dig tool: a left-button drag selects tiles and places preview dig marks, and
 * releasing the button turns valid tiles into real dig orders. While the button is held, every
 * hellUpdate converts the stored screen mouse position to world space and rebuilds the selection
 * as either a clamped rectangle or, with Left Control held, a diagonal line. Preview marks are
 * then updated by diffing the old and new tile lists. On release the previews are erased, and each
 * tile that passes the checks gets a mark tied to a dig command and queued as a task. With the
 * debug flag on, those tiles are dug at once instead. A left click must come first, because it
 * arms the drag and records startDragPosition; right click switches back to the default action.
 */
using System.Collections.Generic;
using System.Linq;
using ZalvaTor.HellArchitect.Map.Marks;
using ZalvaTor.HellArchitect.UI.Map;
using CommandHandlers = Opencoding.CommandHandlerSystem.CommandHandlers;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Actions
{
    using Command = Opencoding.CommandHandlerSystem.CommandHandlerAttribute;
    public class MapAction_Dig : MapActionBase
    {
        [Header("Selection Frame")]
        public SelectionFrame selectionFrame;

        /// <summary>
        /// Set by a left click and cleared on release, init and end; while true, hellUpdate calls
        /// digOnDrag each tick.
        /// </summary>
        private bool isLeftButtonDown;

        /// <summary>
        /// Tiles of the current drag that may hold preview marks; digOnDrag replaces the whole list
        /// each tick rather than editing it.
        /// </summary>
        private List<Vector2Int> currentPositions = new List<Vector2Int>();
        /// <summary>
        /// World-space point where the left click began; every selection is measured from it.
        /// </summary>
        private Vector2 startDragPosition;
        /// <summary>
        /// Screen-space mouse position from onMouseMove; converted to world space only when needed.
        /// </summary>
        private Vector2 currentMousePos;

        /// <summary>
        /// When true, release digs tiles directly through the first character instead of creating
        /// marks and commands.
        /// </summary>
        private bool _debugDig;


        protected override void Awake()
        {
            base.Awake();
            // Registration exposes SetDebugDig to the command system; OnDestroy removes it again.
            CommandHandlers.RegisterCommandHandlers(this);
        }

        private void OnDestroy()
        {
            CommandHandlers.UnregisterCommandHandlers(this);
        }

        [Command]
        public void SetDebugDig(bool isOn)
        {
            _debugDig = isOn;
        }

        public override void onActionInit()
        {
            base.onActionInit();
            this.isLeftButtonDown = false;
            this.currentPositions.Clear();
            this.selectionFrame.initFrame();
        }

        public override void onActionEnd()
        {
            base.onActionEnd();
            // Ending the action mid-drag erases the preview marks still listed, so none outlive
            // the tool.
            if(currentPositions.Count > 0)
            marksController.tryEraseAt(currentPositions, CommandType.DIG, false);
            this.isLeftButtonDown = false;
            this.currentPositions.Clear();
            this.selectionFrame.disableFrame();
        }

        protected override void Update()
        {
            base.Update();
            if(Input.GetKey(KeyCode.LeftControl))
            {
                visualTile.setVisible(false);
            }


            // The cursor is re-enabled only while this dig action is the interaction controller's
            // current action.
            if (interactionController != null && interactionController.currentMapAction.type == this.type && cursorUI != null)
            {
                cursorUI.enabled = true;
            }
        }

        // Use to Move the VisualTile
        public override void onMouseMove(Vector2 pos)
        {
            base.onMouseMove(pos);
            setInfoMap(pos, 0);
            this.currentMousePos = pos;
        }

        protected override void showPanelInfo(Vector2 pos_, TileDynamicInfo info, SimpleInfoPanel panelHelper, Vector2 posW)
        {
            panelsControler.setScreenPosition(pos_);
            visualTile.setPosition(info.pos);

            bool basicDig = info.cellInfo.isDiggable();
            bool rawCrystalDig = mapInfo.map.canDigAt(info.pos.x, info.pos.y);
            GroundType resource = info.cellInfo.resource;
            bool isRawCrystal = resource != null && (resource.type == GroundType.GroundTypeEnum.GTE_GREEN_CRYSTAL || resource.type == GroundType.GroundTypeEnum.GTE_BLUE_CRYSTAL);
            bool isConstruction = mapInfo.map.IsDigableConstruction(info.pos);

            // A tile is shown with sprite layer 0 (diggable) when it is diggable ground, a
            // diggable construction, or a green or blue raw crystal the map allows digging;
            // otherwise layer 1 is used.
            if (basicDig || isConstruction || (isRawCrystal && rawCrystalDig))
            {
                visualTile.switchSpriteLayer(0);
            }
            else
            {
                visualTile.switchSpriteLayer(1);
            }

        }
        protected override void hidePanelInfo(SimpleInfoPanel panelHelper)
        {
            panelHelper.TogglePanel(false);
        }

        public override void onMouseUp(int button)
        {
            base.onMouseUp(button);
            if (button == 0)
            {
                this.isLeftButtonDown = false;
                // Previews are erased before the loop so it can place real marks on the same
                // tiles.
                if (currentPositions.Count > 0)
                    marksController.tryEraseAt(currentPositions, CommandType.DIG, false);
                MapMark m = null;

                Vector2Int pos;
                for (int i = 0; i < currentPositions.Count; i++)
                {
                    pos = currentPositions[i];
                    // Only release checks isLockedAt; during the drag, previews appear on locked
                    // tiles too.
                    if (marksController.canAddAt(pos.x, pos.y) && mapInfo.map.canDigAt(pos.x, pos.y) && !mapInfo.map.isLockedAt(pos))
                    {
                        if (_debugDig)
                        {
                            GlobalDataContainer.It.charsMgr.characters[0].stateController.digger.dig(pos.x,pos.y);
                        }
                        else
                        {
                            m = marksController.addNewSingle(pos.x, pos.y, CommandType.DIG, false, true);
                            PriorityCommand pc = charsMgr.createDigAt(new Vector2Int(pos.x, pos.y));

                            GlobalDataContainer.It.mapTaskPriorityController.addTask(m);
                            m.assignCommand(pc);
                        }
                    }
                }

                // Clearing keeps the next drag or onActionEnd from erasing the real marks just
                // placed.
                currentPositions.Clear();
            }
        }


        public override void hellUpdate(float delta)
        {
            base.hellUpdate(delta); // Must be called

            if (isLeftButtonDown && !isMouseOverGUI())
            {
                // Simple Dig
                digOnDrag();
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
                // With one or no selected tile, the hover tile is shown unless Control is held; a
                // larger selection hides it.
                if (currentPositions.Count <= 1)
                {
                    visualTile.setVisible(!Input.GetKey(KeyCode.LeftControl));
                    selectionFrame.setFrameToZero();
                }
                else
                {
                    visualTile.setVisible(false);
                }
            }
        }

        /// <summary>
        /// The list will contains a square based on to position, where the mouse begin the click, and the end where we end the click
        /// </summary>
        private List<Vector2Int> getToCheckPositions(Vector2 start, Vector2 end)
        {
            //Make sure the square is visible
            this.selectionFrame.setFramePosition(start);
            // The frame's width is end minus start in x, but its height is start minus end in y.
            this.selectionFrame.setDigFrameSize(end.x - start.x, start.y - end.y);

            // Casts truncate toward zero, so start (3.7, 5.2) and end (1.4, 8.9) give x 1..3 and y
            // 5..8, which is 12 tiles.
            int minX = (int)Mathf.Min(start.x, end.x);
            int maxX = (int)Mathf.Max(start.x, end.x);
            int minY = (int)Mathf.Min(start.y, end.y);
            int maxY = (int)Mathf.Max(start.y, end.y);

            int maxTileX = GlobalDataContainer.It.mainSettings.gameMapWidth;
            int maxTileY = GlobalDataContainer.It.mainSettings.gameMapHeight;

            // The lower bounds are clamped to 0 and the upper bounds to height - 1, so every
            // returned tile lies on the map.
            minX = Mathf.Max(minX, 0);
            // The upper bound is width - 1, so with the inclusive loop a drag past the edge stops
            // at the last column inside the map.
            maxX = Mathf.Min(maxX, maxTileX - 1);
            minY = Mathf.Max(minY, 0);
            maxY = Mathf.Min(maxY, maxTileY - 1);

            List<Vector2Int> toReturn = new List<Vector2Int>();

            for (int x = minX; x <= maxX; x++)
            {
                for (int y = minY; y <= maxY; y++)
                {
                    toReturn.Add(new Vector2Int(x, y));
                }
            }
            // Passes inclusive tile counts; the example above gives 3 columns and 4 rows, plus the
            // raw drag distance.
            this.selectionFrame.setDigFrameCount(1 + maxX - minX, 1 + maxY - minY, Vector2.Distance(start, end));

            return toReturn;
        }

        private List<Vector2Int> getToCheckPositionsSlant(Vector2 start, Vector2 end)
        {
            //Make sure the square is visible
            this.selectionFrame.setFramePosition(start);
            this.selectionFrame.setDigFrameSize(end.x - start.x, start.y - end.y);

            int maxTileX = GlobalDataContainer.It.mainSettings.gameMapWidth;
            int maxTileY = GlobalDataContainer.It.mainSettings.gameMapHeight;

            // Each endpoint is truncated and clamped into the map before the walk starts.
            int x1 = Mathf.Clamp((int)start.x, 0, maxTileX - 1), x2 = Mathf.Clamp((int)end.x, 0, maxTileX - 1);
            int y1 = Mathf.Clamp((int)start.y, 0, maxTileY - 1), y2 = Mathf.Clamp((int)end.y, 0, maxTileY - 1);

            List<Vector2Int> toReturn = new List<Vector2Int>();

            // Current position for drawing
            Vector2Int current = new Vector2Int(x1, y1);
            // Direction of drawing
            Vector2Int direction = new Vector2Int(x1 < x2 ? 1 : -1, y1 < y2 ? 1 : -1);

            //First, find in which line we want to go
            int dx = Mathf.Abs(x1 - x2);
            // The lengths come from the clamped points, so the walk stays within the map edge.
            int dy = Mathf.Abs(y1 - y2);
            // The walk length is the smaller of dx and dy, so the line is always an exact
            // diagonal. Start (2,2) to end (7,4) gives dx 5 and dy 2, so tiles (2,2), (3,3) and
            // (4,4).
            int loopLenght = dx < dy ? dx : dy;

            for (int i = 0; i <= loopLenght; i++)
            {
                toReturn.Add(current);

                current += direction;
            }

            // Slant mode reports zero counts and zero distance to the frame.
            this.selectionFrame.setDigFrameCount(0, 0, 0);

            return toReturn;
        }

        public void digOnDrag()
        {
            // Converts the latest screen position into the same world space as startDragPosition.
            Vector2 pos = (Vector2)camMgr.getMainNativeCamera().ScreenToWorldPoint(new Vector3(currentMousePos.x, currentMousePos.y, 0));

            List<Vector2Int> oldPosition = this.currentPositions;

            if (Input.GetKey(KeyCode.LeftControl))
            {
                this.currentPositions = getToCheckPositionsSlant(this.startDragPosition, pos);
            }
            else
            {
                this.currentPositions = getToCheckPositions(this.startDragPosition, pos);
            }

            // Except compares Vector2Int by value. Growing a 3x3 rectangle to 3x4 gives an empty
            // notDone list and three tiles in newDone.
            List<Vector2Int> notDone = oldPosition.Except(this.currentPositions).ToList();
            List<Vector2Int> newDone = this.currentPositions.Except(oldPosition).ToList();

            // Only tiles that left the selection lose their preview, so tiles still selected keep
            // theirs without redrawing.
            marksController.tryEraseAt(notDone, CommandType.DIG, true);

            foreach (var toAdd in newDone)
            {
                // New previews require canAddAt and canDigAt only; the lock check is left to
                // release.
                if (marksController.canAddAt(toAdd.x, toAdd.y) && mapInfo.map.canDigAt(toAdd.x, toAdd.y))
                {
                    marksController.addNewSingle(toAdd.x, toAdd.y, CommandType.DIG, true, false);
                }
            }
        }

        public override void onMouseClick(int button)
        {
            // Clicks over the GUI return before the base handler, so they neither change the
            // action nor start a drag.
            if (isMouseOverGUI()) return;
            base.onMouseClick(button);

            if (button == 1)
            {
                // Right click hands control back to the interaction controller's default action.
                interactionController.setDefaultAction();
            }

            if (button == 0)
            {
                this.isLeftButtonDown = true;
                // Stores the drag origin in world space, using the same conversion as digOnDrag,
                // so both ends of the selection share one coordinate system.
                this.startDragPosition = (Vector2)camMgr.getMainNativeCamera().ScreenToWorldPoint(new Vector3(currentMousePos.x, currentMousePos.y, 0));
            }
        }
    }
}
