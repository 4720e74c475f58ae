using System;
using UnityEngine;

/// <summary>
/// Colours and sprites with which a construction panel previews an upgrade: changed values and
/// their backgrounds, and the sinner slots the upgrade adds.
/// </summary>
[Serializable]
public class UpgradePanelUpdaterData
{
    public Color UpgradeChangeTextColor;
    public Color UpgradeSpriteChangeColor;
    public Color UpgradeDefaultSpriteColorFromWhite;
    public Sprite SimAvatarBlankHighlighted;
    public Sprite DefaultBlankSimPhoto;
    /// <summary>
    /// The photos replaced by highlighted blanks, by slot; sized for the most sinner slots a panel
    /// has.
    /// </summary>
    public Sprite[] CachedSimSlotImage;
}
