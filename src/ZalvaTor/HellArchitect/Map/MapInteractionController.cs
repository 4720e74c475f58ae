/*
 * Routes mouse input on the map to one active map action at a time. init takes the input wrapper
 * from GlobalDataContainer, gives each entry in mapActions a reference back to this controller,
 * starts currentMapAction and shows the action panel. The onTry* entry points and setDefaultAction
 * all go through setCurrentActionType, which ends the old action, starts the matching one, updates
 * the panel highlight and replays the current cursor position. Input System callbacks forward
 * clicks, holds and positions to the current action, while onUpdate ticks it each frame.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.InputSystem;
using ZalvaTor.HellArchitect.UI.Map;

namespace ZalvaTor.HellArchitect.Map
{
    public class MapInteractionController : BaseObject
    {
        [Header("Input")]
        public global::HellArchitect input;
        /// <summary>
        /// Type last requested through setCurrentActionType; setCurrentActionType compares against
        /// it to choose between switching actions and re-initialising the current one.
        /// </summary>
        public MapActionType currentType;
        public MapActionBase currentMapAction;
        /// <summary>
        /// Ticked in onUpdate next to the current action whenever it is not itself current; its
        /// type is the one setDefaultAction switches to.
        /// </summary>
        public Actions.MapAction_Select selectionAction;
        public Selection selection;

        [Header("UI Control")]
        public ActionPanelUI actionsMenuUI;
        [Header("Camera")]
        public SimpleCamera2D simpleCamera;
        [Header("Map Actions")]
        public List<MapActionBase> mapActions = new List<MapActionBase>();
        Vector2 currentMousePos;
        protected InputSystem systemInput;
        Vector2 lastMousePos;
        /// <summary>
        /// Windows user32 import that moves the operating-system cursor to absolute screen
        /// coordinates.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SetCursorPos(int X, int Y);

        public override void init()
        {
            base.init();
            systemInput = GlobalDataContainer.It.inputSystem;
            input = systemInput.Input;

            // Each action receives its controller reference before any action is started.
            for (int i = 0; i < mapActions.Count; i++)
            {
                mapActions[i].setController(this);

            }

            // currentMapAction is used here without a null check, so it must already be assigned
            // when init runs.
            currentMapAction.onActionInit();

            actionsMenuUI.showPanel();
            lastMousePos = Mouse.current.position.ReadValue();
        }

        /// <summary>
        /// Does nothing without a single selected object; otherwise cancels every action on that
        /// object's state controller, if it has one.
        /// </summary>
        public virtual void onTryCancelAllActions()
        {
            if (selection.getCurrentSelectionSingle() == null)
                return;

            var ctr = selection.getCurrentSelectionSingle().getStateController();

            if (ctr)
            {
                ctr.cancelAllActions();
            }
        }

        void setActionMenuUI(ActionPanelUI.ActionPanelState state)
        {
            actionsMenuUI.setState(state);
        }

        /// <summary>
        /// The cancel, select, deconstruct, construct and dig entry points behave identically: each
        /// only passes its type to setCurrentActionType.
        /// </summary>
        public virtual void onTryCancelAction(MapActionType cancelType)
        {
            setCurrentActionType(cancelType);
        }

        public virtual void onTrySelectAction(MapActionType selectType)
        {
            setCurrentActionType(selectType);
        }

        public virtual void onTryDeconstruct(MapActionType deconstructType)
        {
            setCurrentActionType(deconstructType);
        }

        public virtual void onTryConstruct(MapActionType constructType)
        {
            setCurrentActionType(constructType);
        }

        public virtual void onTryToDigAction(MapActionType digType)
        {
            setCurrentActionType(digType);
        }

        public virtual void setDefaultAction()
        {
            setCurrentActionType(selectionAction.type);
        }

        public override void onUpdate(float delta)
        {
            base.onUpdate(delta);

            if (currentMapAction != null)
            {
                currentMapAction.hellUpdate(delta);
            }
            // When another action is current, selection still receives its update underneath it;
            // when selection is current, this check keeps it from being updated twice in one
            // frame.
            if (currentMapAction.type != selectionAction.type)
            {
                selectionAction.hellUpdate(delta);
            }

            // A pan changes the world point under a still cursor, so the current action is handed
            // the present cursor position again.
            if (simpleCamera.PanHappened)
            {
                ForceOnMouseMove();
            }
        }

        /// <summary>
        /// A new type is recorded, and the first action in mapActions with that type replaces the
        /// current one (end, then init). If no action matches, currentType changes but the old
        /// action stays current. Requesting the current type again re-initialises the current
        /// action instead.
        /// </summary>
        protected virtual void setCurrentActionType(MapActionType type_)
        {
            if (type_ != currentType)
            {
                currentType = type_;

                foreach (var item in mapActions)
                {

                    if (item.type == currentType)
                    {
                        currentMapAction.onActionEnd();
                        currentMapAction = item;
                        currentMapAction.onActionInit();
                        break;
                    }
                }
            }
            else
            {
                //re-init current
                if (type_.GetType() == typeof(Actions.MapAction_Construct))
                {
                    currentMapAction.onActionReInit();
                }
                else
                {
                    currentMapAction.onActionReInit();
                }
            }

            // The highlight is taken from the action that is actually current, which can differ
            // from currentType when no match was found.
            setActionMenuUI(currentMapAction.type.highlightActionButton);

            // The newly active action gets the cursor position at once instead of waiting for the
            // next mouse movement.
            ForceOnMouseMove();
        }

        /// <summary>
        /// Button 0 is the left button: the started phase goes to onMouseClick and the performed
        /// phase to onMouseUp; when the phases fire depends on the bound input action's
        /// interaction.
        /// </summary>
        public void OnMouseLeftClick(InputAction.CallbackContext context)
        {
            if (!currentMapAction)
                return;

            if (context.started)
                currentMapAction.onMouseClick(0);
            else if (context.performed)
            {
                currentMapAction.onMouseUp(0);
            }
        }

        /// <summary>
        /// Resets by simulating a right-button press on the current action, so the reset is
        /// whatever that action does on a right click.
        /// </summary>
        public void resetStateToDefault()
        {
            if (!currentMapAction)
            {
                return;
            }
            currentMapAction.onMouseClick(1);
        }

        public void OnMouseLeftHold(InputAction.CallbackContext context)
        {
            if (!currentMapAction)
                return;

            if (context.performed)
                currentMapAction.onMouseHold();
        }

        public void OnMouseRightClick(InputAction.CallbackContext context)
        {
            if (!currentMapAction)
                return;

            if (context.started)
                currentMapAction.onMouseClick(1);
            else if (context.performed)
            {
                currentMapAction.onMouseUp(1);
            }
        }

        /// <summary>
        /// The position is passed through the feature-flags controller before it reaches the
        /// action; the move is dropped when the global container or that controller is missing.
        /// </summary>
        public void OnMousePosition(InputAction.CallbackContext context)
        {
            if (!currentMapAction)
                return;

            var posNow = context.ReadValue<Vector2>();

            //Invert Y if Webgl
            if (GlobalDataContainer.It == null)
                return;
            if (GlobalDataContainer.It.featuresFlagsController == null)
                return;
            posNow = GlobalDataContainer.It.featuresFlagsController.InvertScreenPositionOrNot(posNow);

            currentMapAction.onMouseMove(posNow);
        }

        public void OnMouseDelta(InputAction.CallbackContext context)
        {
            var delta = context.ReadValue<Vector3>();

            Vector3 m = Mouse.current.position.ReadValue();
            Vector3 cur = m - delta * 2;
        }

        /// <summary>
        /// Reads the cursor directly from the mouse device rather than from an input callback,
        /// applying the same inversion as OnMousePosition; used after action switches and camera
        /// pans.
        /// </summary>
        void ForceOnMouseMove()
        {
            if (currentMapAction == null)
                return;

            var posNow = Mouse.current.position.ReadValue();
            posNow = GlobalDataContainer.It.featuresFlagsController.InvertScreenPositionOrNot(posNow);

            currentMapAction.onMouseMove(posNow);
        }
    }
}
