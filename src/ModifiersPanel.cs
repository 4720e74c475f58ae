using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character card's modifier icons, one slot per modifier in list order, and the tooltip of
/// each shown slot. Modifiers hidden in the UI are skipped, as in the sim list.
/// </summary>
public class ModifiersPanel : MonoBehaviour
{
    public Image[] modifierSlots;
    public Character character;

    private readonly List<CharacterModifiers.CharacterModifierContainer> shownModifiers = new List<CharacterModifiers.CharacterModifierContainer>();
    private Color negativeTitleColor;
    private Color titleColor;
    private Color textColor;

    /// <summary>
    /// Shows the first visible modifiers in the slots and hides the slots left over.
    /// </summary>
    public void setModifiers(List<CharacterModifiers.CharacterModifierContainer> modifiers)
    {
        shownModifiers.Clear();
        foreach (CharacterModifiers.CharacterModifierContainer container in modifiers)
        {
            if (!container.m.hideInUI)
            {
                shownModifiers.Add(container);
            }
        }

        for (int i = 0; i < modifierSlots.Length; i++)
        {
            bool shown = i < shownModifiers.Count;
            modifierSlots[i].gameObject.SetActive(shown);
            if (shown)
            {
                modifierSlots[i].sprite = shownModifiers[i].m.modifierImage;
            }
        }
    }

    /// <summary>
    /// Colours for the tooltip: the title of a negative modifier, the title of any other, and the
    /// description.
    /// </summary>
    public void setColors(Color negativeTitle, Color title, Color text)
    {
        negativeTitleColor = negativeTitle;
        titleColor = title;
        textColor = text;
    }

    /// <summary>
    /// Fills the tooltip with the name and description of the modifier in the slot. Returns false,
    /// leaving the tooltip as it was, when the slot shows none.
    /// </summary>
    public bool setToolTipModfier(int index, OnHoverTipWindow tipWindow)
    {
        if (index >= shownModifiers.Count)
        {
            return false;
        }

        CharacterModifiers.CharacterModifierContainer container = shownModifiers[index];
        CharacterModifier modifier = container.m;
        tipWindow.setTitle(modifier.modifierNameText.getText(), modifier.typeTrait == PositNegat.NEGATIVE ? negativeTitleColor : titleColor);
        tipWindow.setDesc(modifier.getDesc(character.stateController, container), textColor);
        tipWindow.hideParamsContainer();
        return true;
    }
}
