/*
 * At startup, for each load-menu element, removes through the menu every slot whose IsUsed key is
 * 1 and whose Version key, both suffixed with the slot index, differs from the running version.
 */
using UnityEngine;

public class SaveValidator : MonoBehaviour
{

    public LoadMenuControl control;
    //When the game starts, check if any save games are already in a app version different from the current one, and if one is, remove that save slot!
    void Awake()
    {
        for (int i = 0; i < control.elements.Length; i++)
        {
            if (PlayerPrefs.HasKey("IsUsed" + i) && PlayerPrefs.GetInt("IsUsed" + i) == 1 && PlayerPrefs.GetString("Version" + i) != Application.version)
            {
                control.removeSaveClicked(i);
            }
        }
    }
}
