/*
 * Shows a character's traits, one per slot, each with an image, a name and a percentage value.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LimboTraitSlot : MonoBehaviour
{
    public Image traitImage;
    public TextMeshProUGUI traitName;
    public TextMeshProUGUI traitValue;
}

public class LimboTraitsContainer : MonoBehaviour
{
    [SerializeField] private LimboTraitSlot[] traitSlots = new LimboTraitSlot[3];

    public void InitTraits(Character character)
    {
        // All slots are hidden first, so slots left over from an earlier character with more
        // traits do not stay visible.
        for (int i = 0; i < this.traitSlots.Length; ++i)
            this.traitSlots[i].gameObject.SetActive(false);

        for (int i = 0; i < character.characterTraits.traits.Length; ++i)
        {
            // traits and traitsValue are read as parallel arrays by the same index.
            SetCharacterTrait(character.characterTraits.traits[i], character.characterTraits.traitsValue[i], i);
        }
    }

    public void SetCharacterTrait(CharacterSubTrait trait, int value, int index)
    {
        // Traits beyond the slot count are skipped; a value of 15 is shown as "+15%".
        if (traitSlots != null && index < traitSlots.Length && traitSlots[index] != null)
        {
            this.traitSlots[index].gameObject.SetActive(true);
            traitSlots[index].traitImage.sprite = trait.traitImage;
            traitSlots[index].traitName.text = trait.traitNameText.getText();
            traitSlots[index].traitValue.text = "+" + value.ToString() + "%";
        }
    }
}
