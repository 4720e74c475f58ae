/*
 * Switches the attached Image to one sprite when the pointer enters and to another when it leaves.
 * The Image is guaranteed by RequireComponent and fetched in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SwapButtonImagesOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Sprite _enterButtonImage;
    [SerializeField] private Sprite _exitButtonImage;
    private Image _image;

    void Start()
    {
        _image = GetComponent<Image>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _image.sprite = _enterButtonImage;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _image.sprite = _exitButtonImage;
    }
}
