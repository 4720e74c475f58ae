/*
 * Serialisable description of one outfit piece, read-only from code: its slot position, its sprite
 * and an optional color override that LegendOutfit.SetSlotSprite applies.
 */
using System;
using UnityEngine;

[Serializable]
public class OutfitSetElement
{
    [SerializeField]
    private LegendOutfitController.OutfitPosition position;

    [SerializeField]
    private Sprite sprite;

    [SerializeField]
    private Color color = Color.white;

    [SerializeField]
    private bool overwriteColor;

    public Sprite Sprite { get => sprite; }
    public Color Color { get => color; }
    public bool OverwriteColor { get => overwriteColor; }

    /// <summary>
    /// Used by applySet to match elements to slots.
    /// </summary>
    public bool SamePosition(LegendOutfitController.OutfitPosition position) => this.position == position;

    public LegendOutfitController.OutfitPosition Position { get => position; }
}
