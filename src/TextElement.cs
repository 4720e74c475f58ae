using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// One floating text made by TextElementsManager, with the animations it plays when shown.
/// </summary>
public class TextElement : BaseComponentCacheBehaviour
{
    [SerializeField]
    private TMP_Text text;

    private readonly List<TextAnimation> onShowAnimations = new List<TextAnimation>();

    public TMP_Text Text => text;

    /// <summary>
    /// The text component itself: a TextMeshPro for 3D texts.
    /// </summary>
    public TMP_Text getNativeText()
    {
        return text;
    }

    public void AddOnShowAnimation(TextAnimation animation)
    {
        onShowAnimations.Add(animation);
    }

    /// <summary>
    /// Starts every animation added so far, together.
    /// </summary>
    public void OnShowAnimation()
    {
        foreach (TextAnimation animation in onShowAnimations)
        {
            animation.StartAnimation(this);
        }
    }

    /// <summary>
    /// Pauses the running tweens of the text, those on its transform and those on its colour.
    /// </summary>
    public void PauseAllAnimations()
    {
        transformCached.DOPause();
        text.DOPause();
    }

    public void SetFontSize(float size)
    {
        text.fontSize = size;
    }

    public void SetTextNoWrap(bool noWrap)
    {
        text.enableWordWrapping = !noWrap;
    }

    public void SetWidthOfTheContainerTransform(float width)
    {
        text.rectTransform.sizeDelta = new Vector2(width, text.rectTransform.sizeDelta.y);
    }

    public void SetHeightOfTheContainerTransform(float height)
    {
        text.rectTransform.sizeDelta = new Vector2(text.rectTransform.sizeDelta.x, height);
    }
}
