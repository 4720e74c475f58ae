/*
 * Shows an optional mask sprite on a character, sorted above a parent renderer. Awake hides it,
 * and SetMask or TurnOn shows it.
 */
using UnityEngine;

public class CharacterMaskController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer maskSlot;
    private Sprite cachedSprite;
    private Character character;
    [SerializeField] private SpriteRenderer parent;
    [SerializeField] private int orderLayerToAdd;

    private void Update()
    {
        if (parent == null || maskSlot == null) return;

        maskSlot.sortingOrder = parent.sortingOrder + orderLayerToAdd;
    }

    void Awake()
    {
        // The renderer on this object is used only when none was assigned.
        if (maskSlot == null) maskSlot = GetComponent<SpriteRenderer>();
        TurnOff();
    }

    public void SetMask(Sprite newSprite)
    {
        maskSlot.sprite = newSprite;
        cachedSprite = newSprite;
        TurnOn();
    }
    
    public void TurnOn()
    {
        if (maskSlot == null) return;
        
        maskSlot.gameObject.SetActive(true);
        gameObject.SetActive(true);
        maskSlot.enabled = true;
    }

    public void TurnOff()
    {
        if (!maskSlot) return;
        
        // Deactivating this object also stops Update, so the sorting order is frozen until TurnOn
        // runs.
        gameObject.SetActive(false);
        maskSlot.enabled = false;
        maskSlot.gameObject.SetActive(false);
    }

    internal void InitMask(Character character)
    {
        this.character = character;
    }
}
