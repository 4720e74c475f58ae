/*
 * Renders one outfit piece as a SpriteRenderer layered on a parent SpriteRenderer. Every
 * LateUpdate it takes the parent's sorting order plus an offset, and it can hide itself while the
 * parent's GameObject is inactive. LegendOutfitController fills it through SetSlotSprite and
 * toggles it with Show and Hide.
 */
using UnityEngine;

public class LegendOutfit : MonoBehaviour
{
    public int sortingOrderForParentToAdd = 1;

    private SpriteRenderer sr;
    [SerializeField]
    private bool updateActiveWithParent = true;
    [SerializeField]
    private SpriteRenderer parent;

    public LegendOutfitController.OutfitPosition outfitPosition;

    private Color initColor;

    private GameObject parentGO;
    private bool activeOnStart;
    private bool hiddenByParent;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        initColor = sr.color;
        parentGO = parent.gameObject;
    }

    private void LateUpdate()
    {
        sr.sortingOrder = parent.sortingOrder + sortingOrderForParentToAdd;
        updateSlotActiveWithParent();
    }

    private void updateSlotActiveWithParent()
    {
        if (!updateActiveWithParent)
            return;
        // A slot follows its parent only when it has a sprite and its own GameObject is active;
        // hiddenByParent records that this code disabled the renderer, so only that hiding is
        // undone.
        activeOnStart = sr.sprite != null && sr.gameObject.activeSelf;
        if (activeOnStart && parentGO.activeSelf != sr.gameObject.activeSelf)
        {
            sr.enabled = parentGO.activeSelf;
            hiddenByParent = true;
        }
        else if (hiddenByParent && parentGO.activeSelf)
        {
            sr.enabled = true;
            hiddenByParent = false;
        }
    }

    public void SetSlotSprite(OutfitSetElement setElement)
    {
        // The renderer and color are reset first, so an element with no sprite leaves the slot
        // enabled but empty, and an element that does not overwrite the color drops any earlier
        // tint.
        sr.enabled = true;
        sr.color = initColor;
        sr.sprite = setElement.Sprite;
        if (setElement.Sprite == null)
            return;
        sr.size = setElement.Sprite.border;
        if (setElement.OverwriteColor)
        {
            sr.color = setElement.Color;
        }
    }

    public void Show()
    {
        if (sr != null)
            sr.enabled = true;
    }

    public void Hide()
    {
        if (sr != null)
            sr.enabled = false;
    }
}
