/*
 * Fades the saturation of a URP Volume's ColorAdjustments override: init must run first to find
 * the override on the attached Volume, then setColorAdjustment tweens saturation to -100 or back
 * to 0 over 0.2 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class PostProcessControl : BaseObject
{
    private Volume currentVolume;
    private ColorAdjustments colorAdj;

    public override void init()
    {
        base.init();
        currentVolume = GetComponent<Volume>();

        ColorAdjustments tmpAdj;
        // If the profile lacks a ColorAdjustments override, colorAdj stays null.
        if (currentVolume.profile.TryGet<ColorAdjustments>(out tmpAdj))
        {
            colorAdj = tmpAdj;
        }
    }

    virtual public void setColorAdjustment(bool value)
    {
        float duration = 0.2f;
        float colorAdjust = 0;

        if (value)
        {
            colorAdjust = -100;
        }

        // The getter lambda makes each tween start from the current saturation, so a reversal
        // mid-fade continues smoothly.
        DOTween.To(() => colorAdj.saturation.value, x => colorAdj.saturation.value = x, colorAdjust, duration);
    }
}
