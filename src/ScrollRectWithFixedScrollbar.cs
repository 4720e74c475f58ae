/*
 * Keeps the scrollbar handle sizes captured in Awake. It re-applies them after each base Rebuild
 * and LateUpdate, where ScrollRect recomputes the size from the content and viewport.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectWithFixedScrollbar : ScrollRect
{
    /// <summary>
    /// Captured once in Awake; left at zero if no scrollbar is assigned at that time.
    /// </summary>
    float verticalScrollbarSize;
    float horizontalScrollbarSize;

  
    protected override void Awake() {
        base.Awake();
        if (verticalScrollbar)
            verticalScrollbarSize = verticalScrollbar.size;
        if (horizontalScrollbar)
            horizontalScrollbarSize = horizontalScrollbar.size;
    }

    public override void Rebuild(CanvasUpdate executing) {
        base.Rebuild(executing);

        if (verticalScrollbar)
            verticalScrollbar.size = verticalScrollbarSize;
        if (horizontalScrollbar)
            horizontalScrollbar.size = horizontalScrollbarSize;
    }


    protected override void LateUpdate() {
        base.LateUpdate();

        if (verticalScrollbar)
            verticalScrollbar.size = verticalScrollbarSize;
        if (horizontalScrollbar)
            horizontalScrollbar.size = horizontalScrollbarSize;
    }
}
