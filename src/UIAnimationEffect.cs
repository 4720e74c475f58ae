/*
 * Base asset type for effects that animate a UI Image when Play is called.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIAnimationEffect : ScriptableObject
{
    public abstract void Play(Image image);
}
