/*
 * Shows up to three trait icons with percentage labels for a character in a list row. updateTraits
 * first hides every container, image and label, then re-enables one set per trait and fills its
 * sprite and text. With no CharacterTraits, or a null traits array, everything stays hidden. Each
 * per-trait array must be at least as long as the character's trait array.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SimListTraitSlot : MonoBehaviour
{
    public GameObject[] traitContainer = new GameObject[3];
    public Image[] traitImages = new Image[3];
    public TextMeshProUGUI[] traitsText = new TextMeshProUGUI[3];

    public void updateTraits(Character c)
    {
        deactivateUnActiveTraits();

        CharacterTraits t = c.characterTraits;
        if (t != null)
        {
            updateTraitsContainer(t);
            updateTraitImageSlots(t);
            updateTraitValuesSlots(t);
        }
    }

    private void deactivateUnActiveTraits()
    {
        // Loops over the length of traitImages, so traitContainer and traitsText need at least
        // that many entries; null containers are allowed and skipped.
        for (int i = 0; i < traitImages.Length; i++)
        {

            if (traitContainer[i] != null)
            {
                traitContainer[i].SetActive(false);
            }
            traitImages[i].gameObject.SetActive(false);
            traitsText[i].gameObject.SetActive(false);
        }
    }

    private void updateTraitImageSlots(CharacterTraits traits)
    {
        if (traits.traits == null)
        {
            return;
        }

        for (int i = 0; i < traits.traits.Length; i++)
        {
            if (traitContainer[i] != null)
            {
                traitContainer[i].SetActive(true);
            }
            traitImages[i].gameObject.SetActive(true);
            traitsText[i].gameObject.SetActive(true);
            traitImages[i].sprite = traits.traits[i].traitImage;
        }
    }

    private void updateTraitValuesSlots(CharacterTraits traits)
    {
        if (traits.traits == null)
        {
            return;
        }

        for (int i = 0; i < traits.traits.Length; i++)
        {
            // Example: a value of 15 for trait i gives the label "+15%".
            traitsText[i].text = "+" + traits.getTraitsValue(i) + "%";
        }
    }

    private void updateTraitsContainer(CharacterTraits traits)
    {
        for (int i = 0; i < traitContainer.Length; i++)
        {
            if (traitContainer[i] != null)
            {
                traitContainer[i].SetActive(false);
            }
        }
        if (traits.traits == null)
        {
            return;
        }
        for (int i = 0; i < traits.traits.Length; i++)
        {
            if (traitContainer[i] != null)
            {
                traitContainer[i].SetActive(true);
            }
        }
    }
}
