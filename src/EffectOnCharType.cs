/*
 * Describes one kind of effect on a character. It holds the need it touches, a normal and an
 * upgraded icon, a positive or negative sign, and plain and localized names and descriptions.
 * initLocalization refreshes the two localized texts.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/ConstructionResourcesControl/EffectOnCharType")]
public class EffectOnCharType : ScriptableObject
{    
    public CharacterNeedType needType;
    [SerializeField]
    Sprite upgradedIcon;
    public Sprite EffectIcon;
    /// <summary>
    /// Read-only access to the serialized upgraded icon.
    /// </summary>
    public Sprite UpgradedIcon { get => upgradedIcon; }
    public PositNegat positOrNeg;

    public string desc_Name;
    public string desc_Category;

    public ObjectLocalizedText effectNameText;
    public ObjectLocalizedText effectDescText;

    public void initLocalization()
    {
        effectNameText.updateText();
        effectDescText.updateText();
    }
}
