using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-state look of a menu or toolbar button: the on or off sprite on its image and, where the
/// caller passes one, a font colour for its label. isOn reports the sprite last set.
/// </summary>
public class ButtonState : MonoBehaviour
{
    public Image image;
    public Sprite onSprite;
    public Sprite offSprite;
    public TextMeshProUGUI label;
    /// <summary>
    /// A disabled button ignores clicks in the menus that check it.
    /// </summary>
    public bool disabled;

    private bool on;

    public bool isOn()
    {
        return on;
    }

    public void setOnSprite()
    {
        on = true;
        image.sprite = onSprite;
    }

    public void setOnSprite(Color fontColor)
    {
        setOnSprite();
        label.color = fontColor;
    }

    public void setOffSprite()
    {
        on = false;
        image.sprite = offSprite;
    }

    public void setOffSprite(Color fontColor)
    {
        setOffSprite();
        label.color = fontColor;
    }
}
