using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trait slots of a character or torture card: each shows a trait's icon and value, and its
/// tooltip gives the trait's name and description.
/// </summary>
public class ParamatersTraitsPanel : MonoBehaviour
{
    public GameObject[] traitSlots;
    public Image[] traitImages;
    public TextMeshProUGUI[] traitValues;

    private readonly Dictionary<int, CharacterSubTrait> shownTraits = new Dictionary<int, CharacterSubTrait>();

    /// <summary>
    /// Shows the character's traits in slot order with their current values and hides the rest.
    /// </summary>
    public void setTraitsFromCharacter(Character character)
    {
        CharacterTraits traits = character.characterTraits;
        for (int i = 0; i < traitSlots.Length; i++)
        {
            traitSlots[i].SetActive(false);
        }
        for (int i = 0; i < traits.traits.Length; i++)
        {
            setCharacterTrait(traits.traits[i], (int)traits.getTraitsValue(i), i);
        }
    }

    /// <summary>
    /// Shows the trait in the slot, its value as e.g. "+15%".
    /// </summary>
    public void setCharacterTrait(CharacterSubTrait trait, int value, int slot)
    {
        shownTraits[slot] = trait;
        traitSlots[slot].SetActive(true);
        traitImages[slot].sprite = trait.traitImage;
        traitValues[slot].text = "+" + value + "%";
    }

    /// <summary>
    /// Tooltip for the character's trait at index, read from its parameters.
    /// </summary>
    public void setTooltipForTrait(OnHoverTipWindow tipWindow, Color titleColor, Color textColor, CharacterParameters parameters, int index)
    {
        setTooltip(tipWindow, titleColor, textColor, parameters.traits[index]);
    }

    /// <summary>
    /// Tooltip for the trait a torture card shows in the slot at index.
    /// </summary>
    public void setTooltipForTortureTraits(OnHoverTipWindow tipWindow, Color titleColor, Color textColor, int index)
    {
        setTooltip(tipWindow, titleColor, textColor, shownTraits[index]);
    }

    private void setTooltip(OnHoverTipWindow tipWindow, Color titleColor, Color textColor, CharacterSubTrait trait)
    {
        tipWindow.setTitle(trait.traitNameText.getText(), titleColor);
        tipWindow.setDesc(trait.traitDescText.getText(), textColor);
        tipWindow.hideParamsContainer();
    }
}
