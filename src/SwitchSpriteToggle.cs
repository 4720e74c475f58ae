/*
 * Swaps the attached Image's sprite between two sprites set in the Inspector, based on a checked
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchSpriteToggle : MonoBehaviour
{
	[SerializeField]
	private Sprite checkedSprite;
	[SerializeField]
	private Sprite uncheckedSprite;

	private Image _image;
	public Image image	{
		get	{
			// The Image is fetched on first access, then cached.
			if(_image == null)	{
				_image = GetComponent<Image>();
			}
			return _image;
		}
	}

	public void SetChecked(bool isChecked)
	{
		image.sprite = isChecked ? checkedSprite : uncheckedSprite;
	}
}
