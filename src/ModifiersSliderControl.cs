/*
 * Shows a three-wide window of a character's modifier icons, starting at modifierSlotIndex, and
 * sets the left and right buttons' sprites and interactivity from that index. The index only moves
 * through increaseModifierSlotIndex and decreaseModiifierSlotIndex, which do not redraw anything.
 * fillModifiers and updateModifiersButtonsBySlots therefore have to be called again afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ModifiersSliderControl
{
    public Sprite modifierControlButtonLeftOn;
    public Sprite modifierControlButtonRightOn;

    public Sprite modifierControlButtonLeftOff;
    public Sprite modifierControlButtonRightOff;

    public List<Image> modfierSlots = new List<Image>();

    public Button modifierButtonLeft;
    public Button modifierButtonRight;

    private int modifierSlotIndex = 0;

    public int ModifierSlotIndex { get => modifierSlotIndex; }

    public void fillModifiers(List<CharacterModifiers.CharacterModifierContainer> modifiers)
    {
        // Expects modfierSlots to hold at least three images. A window position past the end of
        // the modifier list stays hidden.
        for (int i = 0; i < 3; i++)
        {
            modfierSlots[i].gameObject.SetActive(false);
            if(modifiers.Count > i + modifierSlotIndex)
            {
                modfierSlots[i].gameObject.SetActive(true);
                modfierSlots[i].sprite = modifiers[i + modifierSlotIndex].m.modifierImage;
            }
        }
    }

    public void updateModifiersButtonsBySlots(int modifiersCount)
    {
        modifierButtonLeft.image.sprite = modifierControlButtonLeftOff;
        modifierButtonRight.image.sprite = modifierControlButtonRightOff;
        modifierButtonLeft.interactable = false;
        modifierButtonRight.interactable = false;
        if(modifierSlotIndex > 0)
        {
            modifierButtonLeft.interactable = true;
            modifierButtonLeft.image.sprite = modifierControlButtonLeftOn;
        }
        // Example: with 5 modifiers and index 2, the window shows modifiers 2 to 4. The left
        // button is on, and the right is off because 2 is not below 5 - 3.
        if (modifierSlotIndex < (modifiersCount - 3))
        {
            modifierButtonRight.interactable = true;
            modifierButtonRight.image.sprite = modifierControlButtonRightOn;
        }
    }

    public void increaseModifierSlotIndex()
    {
        modifierSlotIndex++;
    }

    public void decreaseModiifierSlotIndex()
    {
        modifierSlotIndex--;
    }
}
