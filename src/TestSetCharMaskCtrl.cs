/*
 * Testing helper that sets the character manager's default mask on Awake and offers context-menu
 * actions to apply or remove masks on characters.
 */
using UnityEngine;

public class TestSetCharMaskCtrl : MonoBehaviour
{
    public Sprite newMask;

    void Awake()
    {
        // Runs on Awake, so the default mask changes as soon as this object loads, before either
        // menu action.
        GlobalDataContainer.It.charsMgr.defaultMaskSprite = newMask;
    }

    [ContextMenu("Set Masks for Sims")]
    public void SetMask()
    {
        Debug.Log("Masks ON");
        GlobalDataContainer.It.charsMgr.SetCharactersMasks(newMask);
    }

    [ContextMenu("Turn Masks off")]
    public void TurnMasksOff()
    {
        Debug.Log("Masks OFF");
        GlobalDataContainer.It.charsMgr.DisableMasks();
    }

}
