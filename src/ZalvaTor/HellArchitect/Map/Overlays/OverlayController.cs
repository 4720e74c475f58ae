/*
 * Routes overlay button clicks, key binds and hide requests to the map overlay controllers, each
 * found by its overlay type. Switching goes through SwitchOverlay, which then turns the
 * post-process color adjustment on while any overlay is active and off otherwise. Key binds and
 * hiding go through the overlay UI when one is assigned, and act on the controllers directly when
 * it is not.
 */
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Overlays
{
    public class OverlayController : BaseObject
    {
        [Header("UI Control")]
        public OverlayUI OverLayUiController;
        public PostProcessControl PostProcessControl;
        public MapTaskPriorityController MapTaskPriorityController;
        [SerializeField] BaseMapOverlayController[] OverlayControllers;

        public override void init()
        {
            base.init();
            // Color adjustment starts off; SwitchOverlay turns it on once any overlay is active.
            PostProcessControl.setColorAdjustment(false);
        }
        public void onElementClick(Overlay.MapType type)
        {
            // should happen when you click button on panel bar
            getController(type).setOverlayVisibility(true);
        }
        /// <summary>
        /// Searches the configured controllers in order and returns the first match, or logs and
        /// returns null when none has that type.
        /// </summary>
        IMapOverlayController getController(Overlay.MapType type)
        {
            foreach (var controller in OverlayControllers)
            {
                if (controller.getOverlayType() == type) { return controller; }
            }
            Debug.Log("missing map overlay controller of type " + type.ToString());
            return null;
        }
        public void onDecorsClick()
        {
            SwitchOverlay(Overlay.MapType.Decoration);
        }
        public void onLightsClick()
        {
            SwitchOverlay(Overlay.MapType.Light);
        }
        public void onLegendsClick()
        {
            getController(Overlay.MapType.Legends).switchOverlay();
            PostProcessControl?.setColorAdjustment(IsAnyActive());
        }
        public void OnDevilsClick()
        {
            SwitchOverlay(Overlay.MapType.Devils);
        }

        private void SwitchOverlay(Overlay.MapType type)
        {
            var overlay = getController(type);
            if (overlay == null)
            {
                Debug.LogWarning($"Missing Controller {type}");
                return;
            }

            overlay.switchOverlay();
            PostProcessControl?.setColorAdjustment(IsAnyActive());
        }

        /// <summary>
        /// Skips unassigned or destroyed entries and returns true as soon as one controller reports
        /// that it is on.
        /// </summary>
        private bool IsAnyActive()
        {
            foreach (var overlayController in OverlayControllers)
            {
                if (overlayController && overlayController.IsTurnedOn())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// With an overlay UI, the switch goes through its button for that type; without one, the
        /// controller is switched directly.
        /// </summary>
        public void onOverlayKeyBind(Overlay.MapType type)
        {
            if (OverLayUiController)
            {
                OverLayUiController.SwitchButton(type);
            }
            else
            {
                SwitchOverlay(type);
            }
        }

        /// <summary>
        /// Does nothing while hiding is not allowed. Otherwise it resets the UI buttons for every
        /// overlay type except SimList, or hides each controller when there is no UI.
        /// </summary>
        public void onHideOverlays()
        {
            if (AllowHideOverlays())
            {
                if (OverLayUiController)
                {
                    OverLayUiController.SetButton(Overlay.MapType.Light, false);
                    OverLayUiController.SetButton(Overlay.MapType.Decoration, false);
                    OverLayUiController.SetButton(Overlay.MapType.Priority, false);
                    OverLayUiController.SetButton(Overlay.MapType.Legends, false);
                    OverLayUiController.SetButton(Overlay.MapType.Research, false);
                    OverLayUiController.SetButton(Overlay.MapType.Devils, false);
                }
                else
                {
                    foreach (var controller in OverlayControllers)
                    {
                        controller.setOverlayVisibility(false);
                    }
                }
            }
        }

        /// <summary>
        /// Hiding is blocked only when the priority overlay is on and the cursor is over a priority
        /// object.
        /// </summary>
        private bool AllowHideOverlays()
        {
            bool overPriorityUI = 
                MapTaskPriorityController.on && 
                MapTaskPriorityController.GetPriorityObjUnderCursor() != null;
            
            return !overPriorityUI;
        }
    }
}
