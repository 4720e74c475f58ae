/*
 * Serializable pairing of an animator state name with an animation clip.
 */
using UnityEngine;

[System.Serializable]
public class AnimStateNamePair
{
    public string stateName;
    public AnimationClip animName;
}
