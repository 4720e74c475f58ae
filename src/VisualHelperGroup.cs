/*
 * On Awake, fills a gridSize by gridSize grid with hidden red copies of baseHelper at integer
 * positions under this object. setVisibleAt then shows one cell with a color and, optionally, a
 * sprite layer, and hideAll hides every copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisualHelperGroup : BaseComponentCacheBehaviour {

    public List<VisualHelper> visualElements;
    public VisualHelper baseHelper;
    public int gridSize;
    protected virtual void Awake() {

        visualElements = new List<VisualHelper>();

        VisualHelper newHelper;
        // The y loop is outside, so the helper at (x, y) lands at list index y * gridSize + x.
        for(int y = 0; y < gridSize; y++) {
            for (int x = 0; x < gridSize; x++) {
                newHelper = Instantiate(baseHelper);
                newHelper.setPosition(new Vector2(x, y));
                newHelper.setColor(Color.red);
                // SetParent with one argument keeps the world position already set above.
                newHelper.transformCached.SetParent(this.transform);
                newHelper.setVisible(false);
                visualElements.Add(newHelper);
            }
        }
        // The template itself is hidden too, so only the copies can show.
        baseHelper.setVisible(false);
    }

    public virtual void hideAll() {
        foreach(VisualHelper visualHelper in visualElements) {
            visualHelper.setVisible(false);
        }
    }

    public virtual void setVisibleAt(int col, int row, Color c, bool changeLayer = false, int layer = 0) {
        // col plays the role of y and row that of x. With gridSize 4, col 1 and row 2 give index
        // 6, the helper created at x = 2, y = 1. An index outside the list is ignored.
        int index = (col * gridSize) + (row);
        if(index >= 0 && index < visualElements.Count) {
            var helper = visualElements[index];
            helper.setColor(c);
            helper.setVisible(true);
            if (changeLayer)
                helper.switchSpriteLayer(layer);
        }      
    }


}
