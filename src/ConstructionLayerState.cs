/*
 * Settings for one gameplay state of a layer: a fixed sprite when isStatic, otherwise the clip
 * defaultAnim.
 */
using System;
using UnityEngine;

[Serializable]
public class ConstructionLayerState
{
    public string nameLayerState = "Default";
    public ConstructionObject.BuildingGameplayState forState;
    public Sprite usedSprite;
    public Material matStatic;
    public bool additionalObjectActive;
    public bool isStatic;
    public AnimationClip defaultAnim;
}
