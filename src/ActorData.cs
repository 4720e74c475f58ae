/*
 * Serializable bundle pairing an actor's name with its animator and speech-text background view.
 */
using System;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

[Serializable]
public class ActorData
{
    public string name;
    public Animator animator;
    public SpeechTextView background;
}
