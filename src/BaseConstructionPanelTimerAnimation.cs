/*
 * Drives a cycle timer display. It picks one frame from data's sprite list according to progress
 * between 0 and 1, writes the "time/max" texts, and turns on one image per sinner in the cycle.
 * SetAnimTimer(time, max) writes the texts, turns time into a fraction of max and passes it on to
 * SetAnimTimer(fraction), which stores it and calls HandleAnimation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

[Serializable]
public class BaseConstructionPanelTimerAnimation
{

    float _animationTimer = 0;
    public TextMeshProUGUI _TimerText;
    public Image _TimerImage;
    public ConstructionPanelUniversalData data;
    public TextMeshProUGUI buildingTimeCycle;
    public List<Image> CycleSimsImages = new List<Image>();

    public void HandleAnimation()
    {
        {
            // Without any frames there is nothing to choose, so the image is left as it is.
            if (data == null || data._TimerAnimationSprites == null || data._TimerAnimationSprites.Count < 1)
            {
                return;
            }
            // Each frame covers an equal share of progress: with 4 sprites, progress 0.6 gives 0.6
            // / 0.25 = 2.4, which is frame 2. Progress 1.0 gives index 4, which matches no frame,
            // so the last frame set stays on screen.
            float _perTickAnimationPhase = (1f / data._TimerAnimationSprites.Count);
            int _animationPhase = (int)(_animationTimer / _perTickAnimationPhase);
            if (_animationPhase < 0)
            {
                Debug.LogError("phase: " + _animationPhase);
                Debug.LogError("animation timer: " + _animationTimer + " oneAnimationTickTime: " + _perTickAnimationPhase);
                return;
            }
            if (_animationPhase < data._TimerAnimationSprites.Count && _animationPhase < data._TimerAnimationSprites.Count && _animationPhase >= 0)
            {
                setAnimationImage(_TimerImage, data._TimerAnimationSprites[_animationPhase]);
            }
        }
    }

    public void SetAnimTimer(float time)
    {
        // The range test looks at the value stored by the previous call, not the new time: a
        // stored value above 1 is replaced by 0 on the next call, and that call's time is not
        // used.
        if (_animationTimer > 1.0f || _animationTimer < 0.0f)
        {
            _animationTimer = 0.0f;
        }
        else
        {
            _animationTimer = time;
        }
        HandleAnimation();
    }
    public void SetAnimTimer(float time, float max)
    {
        // Both numbers are truncated for the texts, for example 12.8 of 30 is shown as "12/30".
        setTimerTexts((int)time, (int)max);
        float res = time / max;

        SetAnimTimer(res);
    }

    private void setTimerTexts(int time, int max)
    {
        if (buildingTimeCycle != null)
        {
            buildingTimeCycle.text = max.ToString();
        }
        if (_TimerText != null)
        {
            _TimerText.text = time + "/" + max;
        }
    }

    private void setAnimationImage(Image animImage, Sprite newSprite)
    {
        if (animImage == null)
        {
            return;
        }
        animImage.sprite = newSprite;
    }

    /// <summary>
    /// Images are switched off first and the first count of them switched on again, so count must
    /// not exceed the list size.
    /// </summary>
    public void SetSinnersImageInCycle(int count)
    {
        if (CycleSimsImages.Count <= 0) return;
        deactvateElementsInList(CycleSimsImages);
        for (int i = 0; i < count; i++)
            CycleSimsImages[i].gameObject.SetActive(true);
    }

    public void Reset()
    {
        deactvateElementsInList(CycleSimsImages);
    }

    protected void deactvateElementsInList(List<Image> list)
    {
        if (list.Count < 1) return;
        foreach (Image item in list)
            item.gameObject.SetActive(false);
    }
}
