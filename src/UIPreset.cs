/*
 * Owns a list of scalable UI elements and pushes one uniform scale to all of them. Awake runs init
 * once, guarded by inited, and init makes each element record its default layout. Start then
 * applies the scale from the global settings, or 1.2 when no global container exists. hideUI saves
 * the current scale and sets the global UI scale to 0; showUI restores the saved value. Null list
 * entries are skipped throughout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPreset : MonoBehaviour
{
    public List<UIPresetElement> presetElements = new List<UIPresetElement>();
    public bool inited;

    public Vector3 usedScale = new Vector3(1, 1, 1);
    public Vector3 preHideeScale = new Vector3(1, 1, 1);

    public bool uiHidden = false;

    private void Awake() {
        init();
    }

    public void init() {
        // The guard stops a second call from re-recording element defaults after scaling has
        // already changed them.
        if (inited) {
            return;
        }

        for (int i = 0; i < presetElements.Count; i++) {
            if (presetElements[i] == null) {
                continue;
            }

            presetElements[i].init();
        }

        inited = true;
    }


    private void Start() {
        if (GlobalDataContainer.It != null) {
            updateScale(GlobalDataContainer.It.mainSettings.currentUIScale);
        } else {
            updateScale(1.2f);
        }

        for (int i = 0; i < presetElements.Count; i++) {
            if (presetElements[i] == null) {
                continue;
            }

            presetElements[i].updateElement(usedScale, false, false);
        }
    }

    public void loadPreset(int index, float scaleSliderValue = -1) {
    }
    public void updateScale(float value) {
        // The scale is uniform: 0.8 becomes (0.8, 0.8, 0.8).
        Vector3 newScale = new Vector3();
        newScale.x = value;
        newScale.y = value;
        newScale.z = value;

        usedScale = newScale;

        int count = 0;
        foreach (UIPresetElement element in presetElements) {
            if (element == null)
                continue;
            element.updateElement(newScale, false, false);
            count++;
        }
    }

    public void hideUI() {
        // With scaleFactor 1, an element's scale becomes defaultScale times 0, which collapses it
        // to nothing.
        GlobalDataContainer.It.mainSettings.currentUIScale = 0;

        // Calling hideUI twice saves the zero scale here, so showUI would then restore 0.
        preHideeScale = usedScale;
        updateScale(GlobalDataContainer.It.mainSettings.currentUIScale);
        uiHidden = true;
    }

    public void showUI() {
        foreach (var element in presetElements) {
        }

        // Only x is read back, because updateScale always writes all three components equal.
        GlobalDataContainer.It.mainSettings.currentUIScale = preHideeScale.x;
        updateScale(GlobalDataContainer.It.mainSettings.currentUIScale);
        updateScale(GlobalDataContainer.It.mainSettings.currentUIScale);
        updateScale(GlobalDataContainer.It.mainSettings.currentUIScale);
        updateScale(GlobalDataContainer.It.mainSettings.currentUIScale);

        uiHidden = false;

    }
}
