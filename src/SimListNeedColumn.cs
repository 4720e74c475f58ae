/*
 * Fills a fixed set of image slots with need sprites colored by each need's current threshold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SimListNeedColumn : MonoBehaviour
{
    [Header("Sim List Need Column")]
    [SerializeField]
    private Image[] needImageSlots = new Image[4];

    /// <summary>
    /// Slot i shows ctrl.needs[i], so needs must hold at least as many entries as there are slots
    /// (four by default). With reversed, the threshold index is mirrored, for example with 5
    /// thresholds index 1 becomes 3.
    /// </summary>
    public void updateImageSlots(CharacterNeedsController ctrl, bool reversed = true)
    {
        for (int i = 0; i < needImageSlots.Length; i++)
        {
            CharacterNeedObject needObj = ctrl.needs[i];
            int currentValue = needObj.need.getCurrent(needObj.currentNeedValue).value;
            int index = needObj.need.getThresholdIndex(currentValue);
            if(reversed)
            {
                index = needObj.need.thresholds.Count-index-1;
            }
            needImageSlots[i].sprite = ctrl.needs[i].need.getColoredSprite(index);
        }    
    }
}
