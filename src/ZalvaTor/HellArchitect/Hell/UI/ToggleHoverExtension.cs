/*
 * Recolours every Image under a Toggle on pointer enter and exit. One of four colours is picked by
 * whether the toggle is on and whether the pointer is over it. The Toggle and the image list are
 * cached in OnEnable, so images added later are not recoloured until the component is enabled
 * again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.Hell.UI
{
    /// <summary>
    /// onPointerEnter and onPointerExit take BaseEventData, which matches EventTrigger callbacks.
    /// </summary>
    [RequireComponent(typeof(Toggle), typeof(EventTrigger))]
    public class ToggleHoverExtension : MonoBehaviour
    {
        private Toggle _toggle;
        [Tooltip("Button Color when OFF and mouse is OUT")] public Color BaseColorOFF = Color.white;
        [Tooltip("Button Color when ON and mouse is OUT")] public Color BaseColorON = Color.white;
        [Tooltip("Button Color when OFF and mouse HOVER")] public Color HighlightColorOFF = Color.red;
        [Tooltip("Button Color when ON and mouse HOVER")] public Color HighlightColorON = Color.blue;
        private System.Collections.Generic.List<Image> images;


        private void OnEnable()
        {
            _toggle = GetComponent<Toggle>();
            // GetComponentsInChildren also returns an Image on this object itself.
            images = GetComponentsInChildren<Image>().ToList();
        }


        public void onPointerEnter(BaseEventData data)
        {
            if (_toggle.isOn)
            {
                images.ForEach(i => i.color = HighlightColorON);
                return;
            }

            images.ForEach(i => i.color = HighlightColorOFF);
        }

        public void onPointerExit(BaseEventData data)
        {
            if (_toggle.isOn)
            {
                images.ForEach(i => i.color = BaseColorON);
                return;
            }

            images.ForEach(i => i.color = BaseColorOFF);
        }
    }
}
