/*
 * Content gate: shown when no pack is assigned or the player owns it.
 */
using UnityEngine;

[System.Serializable]
public class DlcContent
{
    [SerializeField]
    DlcPack dlcPack;

    public bool canBeShowed()
    {
        
        return dlcPack == null || dlcPack.isOwnedByPlayer();
    }

}
