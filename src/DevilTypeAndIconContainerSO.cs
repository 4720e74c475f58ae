/*
 * Asset holding a list that pairs each devil aura type name with its icon sprite and localized
 * type label, exposed read-only.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "DevilTypeAndIconContainerSO", menuName = "HellAssets/Data/Devils/DevilTypeAndIconContainerSO")]
public class DevilTypeAndIconContainerSO : ScriptableObject
{
    /// <summary>
    /// Initialized here so the getter returns an empty list rather than null when the asset has no
    /// entries.
    /// </summary>
    [SerializeField] List<DevilTypeAndIcon> devilTypeAndIcons = new List<DevilTypeAndIcon>();

    public List<DevilTypeAndIcon> DevilTypeAndIcons => devilTypeAndIcons;
}

[System.Serializable]
public class DevilTypeAndIcon
{
    [SerializeField] string devilsTypeOfAura;
    [SerializeField] Sprite devilsIcon;
    [SerializeField] ObjectLocalizedText typeText;

    public string DevilsTypeOfAura => devilsTypeOfAura;
    public Sprite DevilsIcon => devilsIcon;
    public ObjectLocalizedText TypeText => typeText;
}
