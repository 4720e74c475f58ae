/*
 * Collects the LegendOutfit slots under this object and dresses them from an OutfitSet. applySet
 * matches each set element to every slot at the same position, remembers the set and raises
 * OnOutfitSet. Show re-enables only the slots the remembered set covers, so applySet must run
 * before Show; Hide disables every slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using OutfitPosition = LegendOutfitController.OutfitPosition;

public class LegendOutfitController : MonoBehaviour
{
    public List<LegendOutfit> slots = new List<LegendOutfit>();
    private OutfitSet legendSet;

    [SerializeField]
    private UnityEvent OnOutfitSet = new UnityEvent();

    private void Awake()
    {
        // Replaces any list assigned in the inspector with the slots found at Awake, including one
        // on this object; this overload skips inactive children.
        slots = new List<LegendOutfit>(GetComponentsInChildren<LegendOutfit>());
    }

    public void applySet(OutfitSet set)
    {
        foreach (var setElem in set.SetElements)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                // Slots with no matching element keep whatever sprite they had; if several
                // elements share a position, the last one applied wins.
                if (setElem.SamePosition(slots[i].outfitPosition))
                    slots[i].SetSlotSprite(setElem);
            }
        }
        legendSet = set;
        OnOutfitSet?.Invoke();
    }

    public void Show()
    {
        if (slots != null)
        {
            foreach (LegendOutfit slot in slots)
            {
                if (legendSet.findElementOfType(slot.outfitPosition) != null)
                    slot.Show();
            }
        }
    }

    public void Hide()
    {
        if (slots != null)
        {
            foreach (LegendOutfit slot in slots)
            {
                if (slot != null)
                    slot.Hide();
            }
        }
    }

    public enum OutfitPosition
    {
        Hair,
        Eyebrows,
        LShoulder,
        LWrist,
        RWrist,
        RShoulder,
        Body,
        Beard,
        Moustache,
        Glasses,
        Hat,
        LForearm,
        RForearm
    }
}
