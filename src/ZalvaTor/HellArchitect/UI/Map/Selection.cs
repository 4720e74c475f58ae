/*
 * Selection holds the selected map objects and raises an instance event and a static event
 * whenever the selection changes. SelectionFrame shows a sized sprite frame with a tile-count
 * label for digging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace ZalvaTor.HellArchitect.UI.Map
{
    public class Selection : MonoBehaviour
    {
        public List<GameObjectInfo> selectedObjects = new List<GameObjectInfo>();
        /// <summary>
        /// Starts as an empty delegate so it can be invoked without a null check; the static
        /// OnSelection is shared by all instances and is null-checked.
        /// </summary>
        public Action<GameObjectInfo> OnSelectionChanged = delegate(GameObjectInfo info) {  };
        public static event Action<GameObjectInfo> OnSelection;

        /// <summary>
        /// Returns the character of the first selected object that is a character, scanning in list
        /// order.
        /// </summary>
        public virtual Character getFirstSelectedCharacter()
        {
            if (selectedObjects.Count == 0) return null;
            foreach (var obj in selectedObjects)
            {
                if (obj.isCharacter()) return obj.getCharacter();
            }

            return null;
        }

        public virtual bool isCharacterSelected()
        {
            return  getFirstSelectedCharacter() != null;
        }

        public virtual void resetSelection() {
            selectedObjects.Clear();
            // Both events receive null to signal an empty selection.
            OnSelectionChanged(null);
            OnSelection?.Invoke(null);
        }

        public virtual GameObjectInfo getCurrentSelectionSingle()
        {
            return selectedObjects.Count == 0 ? null : selectedObjects[0];
        }

        public virtual void setCurrentSelection(GameObjectInfo obj)
        {
            // Replaces any previous selection with this single object, null included.
            selectedObjects.Clear();
            selectedObjects.Add(obj);
            OnSelectionChanged(obj);
            OnSelection?.Invoke(obj);
        }
    }

    public class SelectionFrame:MonoBehaviour
    {
        [Header("Dig Frame")] public SpriteRenderer digFrame;
        public TMPro.TextMeshPro digTilesCount;

        public void initFrame()
        {
            digFrame.enabled = true;
            digTilesCount.enabled = true;

            // Puts the label on the HUD sorting layer at order 4000.
            digTilesCount.sortingOrder = 4000;
            digTilesCount.sortingLayerID = SortingLayer.NameToID("HUD");

            setDigFrameSize(0, 0);
        }

        public void setFramePosition(Vector2 p)
        {
            digFrame.transform.position = p;
        }

        public void disableFrame()
        {
            digFrame.enabled = false;
            digTilesCount.enabled = false;
        }

        public void setFrameToZero()
        {
            setDigFrameSize(0,  0);
            setDigFrameCount(0, 0, 0);
        }

        public void setDigFrameSize(float width, float height)
        {
            digFrame.size = new Vector2(width, height);
            // Keeps the count label half the width to the right and half the height down, so a 4x2
            // frame puts it at (2, -1).
            digTilesCount.transform.localPosition = new Vector3(width * 0.5f, -height * 0.5f, 0);
        }

        public void setDigFrameCount(int w, int h, float fontSize)
        {
            // Text shows only when both counts are non-zero and fontSize is above 1; the font is
            // clamped to 2–8, so 12 becomes 8 and 1.5 becomes 2.
            if (w != 0 && h != 0 && fontSize > 1f)
            {
                digTilesCount.text = w + " x " + h;
                digTilesCount.fontSize = Mathf.Clamp(fontSize, 2f, 8f);
            }
            else
                digTilesCount.text = "";
        }

    }


}
