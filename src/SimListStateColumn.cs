/*
 * Sets a sanity icon for a character by dividing current sanity by its maximum and mapping the
 * ratio into three equal bands, reversed by default.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.Characters;

public class SimListStateColumn : MonoBehaviour
{
    [SerializeField]
    private Image image;

    public void updateContent(Character c, bool reversed = true)
    {
        float sanity = c.needsControl.sanityController.CurrentSanity;
        SanitySharedData sanityScritpableData = GlobalDataContainer.It.mainSettings.sanitySharedData;
        NeedThreshold[] thresholds = sanityScritpableData.getThresholds().ToArray();
        // Example: 50 of 100 gives 1.5, truncated to band 1. 90 of 100 gives 2.7, band 2, which
        // reverses to sprite 0.
        int spriteIndex = getThresholdIndex(sanity, c.needsControl.sanityController.MaxSanityValue);
        if(reversed)
        {
            // Reversal maps 0 to 2, 1 to 1 and 2 to 0.
            spriteIndex = 2 - spriteIndex;
        }
        image.sprite = sanityScritpableData.GetSprite(spriteIndex);
    }

    private int getThresholdIndex(float value, NeedThreshold[] thresholds)
    {
        for (int i = 0; i < thresholds.Length; i++)
        {
            if(value < thresholds[i].value)
            {
                return i-1;
            }
        }
        return thresholds.Length -1;
    }

    private int getThresholdIndex(float value, float max)
    {
        // A ratio of exactly 1 gives 3 and is clamped to 2; negative ratios clamp to 0.
        return Mathf.Clamp((int)((value / max) * 3),0,2);
    }
}
