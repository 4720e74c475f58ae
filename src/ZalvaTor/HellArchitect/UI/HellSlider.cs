/*
 * Moves a marker image along the slider's width by a 0-1 ratio and picks its sprite from
 * StatusImages for the same ratio. When reversed, the ratio is flipped first, so position and
 * sprite both use the flipped value. Awake caches the marker's GameObject and Transform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.UI
{
    public class HellSlider : MonoBehaviour
    {
        [SerializeField] private StatusImages statusImages;

        [Tooltip("Image to put sprites of slider")]
        [SerializeField] private Image imagesSlider;
        private Transform _imagesSliderTransform;
        private GameObject _imagesSliderGameObject;

        [Tooltip("Reverse slider direction")]
        [SerializeField] private bool reversed;

        private void Awake()
        {
            _imagesSliderGameObject = imagesSlider.gameObject;
            _imagesSliderTransform = imagesSlider.transform;
        }

        public void setPositionAndIcon(float ratio)
        {
            _imagesSliderGameObject.SetActive(true);

            // Assumes the slider object carries a RectTransform, as UI objects do.
            RectTransform rectTransform = (RectTransform) transform;
            if (reversed)
            {
                ratio = 1 - ratio;
            }
            float width = rectTransform.rect.width;
            Vector3 new_position = _imagesSliderTransform.localPosition;
            // For example, width 200 and ratio 0.25 put the marker at x=50. When reversed, 0.25
            // becomes 0.75, giving x=150.
            new_position.x = width * ratio;
            _imagesSliderTransform.localPosition = new_position;
            imagesSlider.sprite = statusImages.getFromRatio(ratio);

        }
    }
}
