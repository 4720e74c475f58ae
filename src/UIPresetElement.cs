/*
 * Lays out one UI element for a given scale and screen width. init records the RectTransform,
 * starting scale, anchored position and parent, and initialises each sub-element. updateElement
 * adds up the world-space widths of the watched row elements and of the element itself. If the
 * total does not fit the screen, the element counts as broken and moves to the broken position,
 * under an alternate parent if one is set; otherwise it goes back to its initial position and
 * parent. An optional offset mode instead places it by the global UI scale. Top-level calls also
 * rescale it, and each update cascades to the sub-elements.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPresetElement : BaseComponentCacheBehaviour
{
    public bool broken = false;
    public float brokenPosX = 0;
    public float brokenPosY = 0;

    public Transform parentAfterParentBroken;

    public List<UIPresetElement> subElements;
    public List<RectTransform> widthBreakRectTransforms = new List<RectTransform>();

    public RectTransform rectTransform;
    public float rowElementsWidth = 0;

    public float scaleFactor = 1;

    [SerializeField] 
    private Vector3 _minOffset = Vector3.zero;
    [SerializeField]
    private Vector3 _maxOffset = Vector3.zero;

    [Header("Pos Offset")] 
    [SerializeField] private bool _usePosOffset = false;

    public Vector3 initAnchoredPosition;
    public Transform initParent;

    public Vector3 defaultScale;

    public void updateElement(Vector3 newScale, bool parentBroken = false, bool child = false) {
        recalculateRowElementsWidth();
        // Example: row elements 900 wide plus an own width of 200 at lossy scale 1 give 1100,
        // which breaks on a 1080-wide screen. A total equal to the screen width also counts as
        // broken.
        float widthWithSelf = rowElementsWidth + (rectTransform.rect.width * transform.lossyScale.x);
        if (Screen.width > widthWithSelf) {
            broken = false;
        } else {
            broken = true;
        }

        // The position starts from the current value, so in the broken case only x and y are
        // replaced and z is kept.
        Vector3 newAnchoredPosition = rectTransform.anchoredPosition;
        Transform newParent = initParent;
        if (!broken && !parentBroken) {
            newAnchoredPosition = initAnchoredPosition;
        }

        // A broken parent forces the broken layout even when this element fits, but the broken
        // field stays false, and only that field is passed down to the sub-elements.
        if (parentBroken || broken) {
            newAnchoredPosition.x = brokenPosX;
            newAnchoredPosition.y = brokenPosY;
            if (parentAfterParentBroken != null) {
                newParent = parentAfterParentBroken;
            }
        }

        // Offset mode overrides both the normal and the broken position. Scale 0.6 maps to the
        // left offset, 1.4 to the right, and 1.0 to halfway between. Vector3.Lerp clamps, so
        // scales outside that range stick to the ends.
        if (_usePosOffset) {
            //Left and Right Offset
            Vector3 leftOffset = initAnchoredPosition - _minOffset;
            Vector3 rightOffset = initAnchoredPosition + _maxOffset;

            float size = Remap(GlobalDataContainer.It.mainSettings.currentUIScale, 0.6f, 1.4f, 0, 1);

            newAnchoredPosition = Vector3.Lerp(leftOffset, rightOffset, size);
        }

        // Passing false keeps the local values, so the anchored position below applies in the new
        // parent's space.
        transform.SetParent(newParent, false);

        // Sub-element calls pass child as true and leave localScale as it is.
        if (!child)
        {
            // Example: defaultScale.x 1, newScale.x 0.8 and scaleFactor 0.5 give a delta of 0.1
            // and a scale of 0.9. A scaleFactor of 1 gives exactly default times new, and 0 keeps
            // the default.
            float deltaScaleX = (defaultScale.x - (defaultScale.x * newScale.x)) * scaleFactor;
            float deltaScaleY = (defaultScale.y - (defaultScale.y * newScale.y)) * scaleFactor;
            float deltaScaleZ = (defaultScale.z - (defaultScale.z * newScale.z)) * scaleFactor;

            transformCached.localScale = new Vector3(defaultScale.x - deltaScaleX, defaultScale.y - deltaScaleY,
                defaultScale.z - deltaScaleZ);
        }

        rectTransform.anchoredPosition = newAnchoredPosition;
        updateSubElements(newScale, broken);
    }

    /// <summary>
    /// Linear mapping with no clamping: s = 1.0 with a1 = 0.6, a2 = 1.4, b1 = 0 and b2 = 1 gives
    /// 0.5.
    /// </summary>
    private float Remap(float s, float a1, float a2, float b1, float b2) {
        return b1 + (s - a1) * (b2 - b1) / (a2 - a1);
    }

    public void updateSubElements(Vector3 scale, bool parentBroken = false) {
        foreach(var element in subElements) {
            element.updateElement(scale, parentBroken, true);
        }
    }

    void recalculateRowElementsWidth() {
        rowElementsWidth = 0;
        // Multiplying by lossyScale.x turns each rect width into world units, so the sum can be
        // compared with the screen width.
        foreach (RectTransform rectT in widthBreakRectTransforms) {
            rowElementsWidth += (rectT.rect.width) * rectT.transform.lossyScale.x;
        }
    }

    public void init() {
        rectTransform = GetComponent<RectTransform>();
        recalculateRowElementsWidth();
        // updateElement relies on these recorded values, so init must run before the first layout.
        defaultScale = transform.localScale;
        initAnchoredPosition = rectTransform.anchoredPosition;
        initParent = transform.parent;
        foreach (var element in subElements) {
            element.init();
            // child is true, so this first pass sets only positions and parents, not scale.
            element.updateElement(Vector3.one, false, true);
        }
    }
}
