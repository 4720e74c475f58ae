/*
 * Keeps track of the chosen preset and asks it to load, passing its index and the slider value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPresetManager : MonoBehaviour
{
    public Slider scaleSlider;

    public List<UIPreset> presets = new List<UIPreset>();
    int choosedPresetIndex = 0;

    public void changePreset(int newIndex) {
        if(newIndex >= presets.Count) {
            return;
        }

        choosedPresetIndex = newIndex;

        presets[choosedPresetIndex].loadPreset(choosedPresetIndex, scaleSlider.value);
    }

    public void changeNextPreset() {
        choosedPresetIndex++;
        // Wraps around: with 3 presets, index 2 steps to 0. An empty list makes this modulo throw
        // DivideByZeroException.
        choosedPresetIndex %= presets.Count;

        changePreset(choosedPresetIndex);
    }
}
