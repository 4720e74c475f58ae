/*
 * Logs the player's Steam persona name on start, but only once SteamManager reports it is
 * initialized.
 */
using Steamworks;
using UnityEngine;

public class SteamTest : MonoBehaviour
{
    void Start()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        Debug.Log(SteamFriends.GetPersonaName());
    }
}
