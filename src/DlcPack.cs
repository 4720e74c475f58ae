/*
 * Asset describing one DLC and checking whether the player owns it through Steamworks.
 */
using UnityEngine;
using Steamworks;
[CreateAssetMenu(fileName = "DlcPack", menuName = "Dlc/DlcPack")]
public class DlcPack : ScriptableObject
{
    public enum DLCName
    {
        Standard,
        DLC01,
    }

    public DLCName type;
    public AppId_t DLCID;


    public bool isOwnedByPlayer()
    {
        // An app id of zero marks content that needs no DLC, so Steam is not consulted.
        if (DLCID.m_AppId <= 0)
            return true;
        if (!SteamManager.Initialized) 
            return false;
        return SteamApps.BIsDlcInstalled(DLCID);
    }
}
