/*
 * Shows a character's sanity tooltip while this icon is hovered. onHover fills the tip window with
 * the sanity header and description, places it and opens it. Update then rewrites those texts
 * every frame until onExitHover, so changing sanity stays current. currentCharacter must be
 * assigned before the first hover; SanityPanel sets it every frame.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ZalvaTor.HellArchitect.UI.Characters
{
    public class SanityIconElement : MonoBehaviour
    {
        [SerializeField] private OnHoverTipWindow _tipWindow;
        [SerializeField] private ConstructionPanelUniversalData universalData;
        [HideInInspector] public global::Character currentCharacter;
        bool hoveredOver = false;

        float currentState = 0;
        private void Update()
        {
            // Only refreshes when the window is open and the hover started here, so closed windows
            // and other hovers are left alone.
            if (_tipWindow.isActiveAndEnabled)
            {
                if (hoveredOver)
                {
                    updateTipWindow();

                }

            }
        }

        private void updateTipWindow()
        {
            _tipWindow.setTitle(getNeedHeader(), universalData.tipWindowHeaderColor);
            _tipWindow.setDesc(getNeedDescription(), universalData.tipWindowTextColor);

        }

        private string getNeedDescription()
        {
            return currentCharacter.needsControl.sanityController.GetSanityInfoDescription();
        }

        public void onHover(Vector2 pos)
        {
            updateTipWindow();
            // The offset is a share of screen size. On a 1920x1080 screen, -0.015 and 0.015 move
            // the window 28.8 pixels left and 16.2 up.
            _tipWindow.setPosition(pos + getPercOffset(-0.015f, 0.015f));
            _tipWindow.resetParams();
            _tipWindow.hideParamsContainer();
            _tipWindow.gameObject.SetActive(true);
            hoveredOver = true;
        }

        private string getNeedHeader()
        {
            return currentCharacter.needsControl.sanityController.GetSanityInfoHeader();
        }
        public void onExitHover()
        {
            hoveredOver = false;
        }

        /// <summary>
        /// Scales each fraction by the matching screen dimension in pixels.
        /// </summary>
        protected Vector2 getPercOffset(float xPerc, float yPerc)
        {
            return new Vector2(Screen.width * xPerc, Screen.height * yPerc);
        }

    }
}
