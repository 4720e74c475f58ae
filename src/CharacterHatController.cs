/*
 * Shows a hat sprite on a character, kept one offset above a parent renderer's sorting order. It
 * turns the hat on or off and remembers whether it hides hair. Legend characters get extra
 * handling: Update restores their outfit hat when the slot was turned off, and shows a separate
 * construction hat while they construct. initHat must run before CacheLegendHat, because the
 * legend check reads the stored character.
 */
using UnityEngine;

public class CharacterHatController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer hatSlot;

    [Header("Separate object for legend construction hat")]
    [SerializeField] private SpriteRenderer _legendConstructionHat;
    private Sprite cachedSprite;
    public bool HideHair { get => hideHair; }
    
    bool hideHair;

    private bool _isLegend;
    private Sprite _originalLegendsHat;
    private Character character;
    
    /// <summary>
    /// Stores the current hat sprite as the original for TurnSpecialHatsOff. Only a LegendCharacter
    /// sets _isLegend and starts with the construction hat hidden. With no character set, the type
    /// check fails and the method returns.
    /// </summary>
    public void CacheLegendHat()
    {
        _originalLegendsHat = hatSlot.sprite;
        
        if (character is LegendCharacter == false) return;
        
        _isLegend = true;
        _legendConstructionHat.gameObject.SetActive(false);
    }

    [SerializeField] private SpriteRenderer parent;
    [SerializeField] private int orderLayerToAdd;

    private void Update()
    {
        if (parent == null || hatSlot == null) return;

        // The sorting order is the parent's plus an offset; for example, a parent at 10 with an
        // offset of 2 draws the hat at 12.
        hatSlot.sortingOrder = parent.sortingOrder + orderLayerToAdd;
        handleOverrideAndEnableHatSlot();
        HandleLegendConstructionHat();
    }
    
    /// <summary>
    /// This acts only for legends whose slot is disabled. It turns the slot back on with the
    /// outfit's hat sprite once the character is neither constructing nor digging.
    /// </summary>
    private void handleOverrideAndEnableHatSlot()
    {
        if (_originalLegendsHat == null || _isLegend == false || hatSlot.enabled) return;
        
        if ((character.charParams as LegendParameters).outfitSet.findElementOfType(LegendOutfitController.OutfitPosition.Hat)
            is { } hat && character.IsConstructing() == false && character.IsDigging() == false)
        {
            hatSlot.sprite = hat.Sprite;
            hatSlot.enabled = true;
        }
    }

    /// <summary>
    /// The construction hat is shown exactly while IsConstructing() is true. It is switched only
    /// when its active state differs, and nothing happens without a character.
    /// </summary>
    private void HandleLegendConstructionHat()
    {
        if (!_legendConstructionHat) return;
        
        if (character != null)
        {
            if (character.IsConstructing() == true && !_legendConstructionHat.gameObject.activeInHierarchy)
            {
                if (_legendConstructionHat != null)
                    _legendConstructionHat.gameObject.SetActive(true);
            }
            else if (!character.IsConstructing() && _legendConstructionHat.gameObject.activeInHierarchy)
            {
                if (_legendConstructionHat != null)
                    _legendConstructionHat.gameObject.SetActive(false);
            }
        }
    }

    void Awake()
    {
        // Awake replaces any hatSlot assigned in the Inspector with the SpriteRenderer on this
        // object.
        hatSlot = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Caches the sprite, records the hide-hair choice, then goes through turnOn, so for a legend
    /// the slot may stay off.
    /// </summary>
    public void setHat(Sprite newSprite, bool hideHair = false)
    {
        hatSlot.sprite = newSprite;
        cachedSprite = newSprite;
        setHideHair(hideHair);
        turnOn();
    }
    
    void setHideHair(bool hide)
    {
        hideHair = hide;
    }

    public void turnOn()
    {
        if (hatSlot == null) return;
        
        if (_isLegend == false)
        {
            hatSlot.enabled = true;
            return;
        }
        
        // a legend only shows the slot when its outfit has a hat
        if ((character.charParams as LegendParameters).outfitSet.findElementOfType(LegendOutfitController.OutfitPosition.Hat) != null)
            hatSlot.enabled = true;
    }

    public void turnOff()
    {
        if (!hatSlot) return;
        hatSlot.enabled = false;
    }

    /// <summary>
    /// Legends get their original hat sprite back without the slot being changed; other characters
    /// have the slot hidden.
    /// </summary>
    public void TurnSpecialHatsOff()
    {
        if(_isLegend && _originalLegendsHat)
            hatSlot.sprite = _originalLegendsHat;
        else
            hatSlot.enabled = false;
    }

    internal void initHat(Character character)
    {
        this.character = character;
    }
}
