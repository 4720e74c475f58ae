/*
 * Shows a shared info panel with a pointer's localized name and description while the cursor is
 * over it, and hides the panel on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZalvaTor.HellArchitect.Map.Overlays
{
    public class OverlayPointer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private SimpleInfoPanel panel;
        internal ObjectLocalizedText nameLocalized;
        internal ObjectLocalizedText descriptionLocalized;

        public string tooltipText;

        public void OnPointerEnter(PointerEventData eventData)
        {
            // The panel is fetched once, on the first hover; OnPointerExit does nothing if no
            // hover has happened yet.
            if (panel == null)
            {
                panel = GlobalDataContainer.It.infoPanelCtrl.getInfoPanel(2);
            }

            panel.TogglePanel(true);

            Vector2 objectPosition = InputController.PointerPos;
            GlobalDataContainer.It.infoPanelCtrl.setScreenPosition(objectPosition);

            panel.setText(0, nameLocalized.getText() + " - " + descriptionLocalized.getText());
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            panel?.TogglePanel(false);
        }
    }
}
