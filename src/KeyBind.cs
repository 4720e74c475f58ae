/*
 * Asset binding one key-binding action to a list of key codes, with flags for when it applies and
 * an audio player. UsedKeys returns the stored list itself, so callers that edit it change the
 * asset's binding.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[CreateAssetMenu(menuName = "HellAssets/Data/KeyBinding/Keybind")]
public class KeyBind : ScriptableObject
{
    [SerializeField]
    KeyBindingController.keyBindingAction action;
    public SingleAudioPlayer audioClipUsed;
    public bool workingInPause;
    public bool workingInPauseOnly;
    public bool workingInPriorities;

    [SerializeField]
    List<KeyCode> usedKeys = new List<KeyCode>();

    public KeyBindingController.keyBindingAction Action { get { return action; } }
    public List<KeyCode> UsedKeys { get { return usedKeys; } }

    public void changeKey(KeyCode newKey)
    {
    }
}
