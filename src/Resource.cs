/*
 * One resource asset: its type, category, localized texts, icons and current amount in Value.
 * AddResource clamps the amount to 0..100000, while SetResourcce and changeResourceByMultiplier
 * write it unclamped. IsEnough and canTake are both true when the amount exactly equals the
 * request.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Data/Resources/Resource")]
public class Resource : ScriptableObject
{
    public enum ResourceCategory
    {
        Standard,
        Drink,
        Food,
        Ingridient,
        Other
    }

    [SerializeField] ResourceType type;
    [SerializeField] ResourceCategory category;
    public ObjectLocalizedText NameText;
    public ObjectLocalizedText NameGenitiveText;
    public ObjectLocalizedText DescriptionText;

    public float Value;
    public Sprite Sprite;
    [SerializeField] Sprite buildingPanelSprite;
    [SerializeField] bool enabled = true;

    public GroundType GroundType;

    public ResourceType Type => type;

    public ResourceCategory Category => category;

    /// <summary>
    /// Falls back to the main Sprite when no building-panel sprite is assigned.
    /// </summary>
    public Sprite BuildingPanelSprite =>
        buildingPanelSprite != null ? buildingPanelSprite : Sprite;

    /// <summary>
    /// Refreshes the three texts; the getters below read whatever text they currently hold.
    /// </summary>
    public void InitLocalization()
    {
        NameText.updateText();
        NameGenitiveText.updateText();
        DescriptionText.updateText();
    }
    
    public void Reset()
    {
        Value = 0;
    }

    public string GetResourceName()
    {
        string name = NameText.getText();
        return name;
    }
    
    public string GetGenitive()
    {
        string name = NameGenitiveText.getText();
        return name;
    }

    public string GetDescription()
    {
        return DescriptionText.getText();
    }

    public float GetValue()
    {
        return Value;
    }

    public Sprite GetSprite()
    {
        return Sprite;
    }

    public void AddResource(float valueToAdd)
    {
        Value += valueToAdd;
        // Clamps after adding: 90000 plus 20000 stops at 100000, and removing more than is held
        // leaves 0.
        Value = Mathf.Clamp(Value, 0, 100000);
    }
    
    public void SetResourcce(float settedValue)
    {
        Value = settedValue;
    }

    public bool IsEnough(float checkedValue)
    {
        return Value >= checkedValue;
    }

    public void changeResourceByMultiplier(float multiplier)
    {
        Value *= multiplier;
    }

    /// <summary>
    /// Goes through AddResource, so the clamp still applies; with no argument it adds 1000.
    /// </summary>
    public void addFakeResource(float resToAdd = 1000f)
    {
        AddResource(resToAdd);
    }

    /// <summary>
    /// Same test as IsEnough, phrased as a subtraction.
    /// </summary>
    public bool canTake(float requestedTake)
    {
        return Value-requestedTake >= 0;
    }

    public void controlEnabled()
    {
    }
}
