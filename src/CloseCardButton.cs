using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The close button of a card. While enabled it registers with the pause menu, so Escape closes
/// the card instead of opening the menu.
/// </summary>
[RequireComponent(typeof(Button))]
public class CloseCardButton : MonoBehaviour
{
    private void OnEnable()
    {
        PauseMenuControl.CloseCardButton = this;
    }

    private void OnDisable()
    {
        if (PauseMenuControl.CloseCardButton == this)
        {
            PauseMenuControl.CloseCardButton = null;
        }
    }

    /// <summary>
    /// Clicks the button and returns true; a card that is not shown is left alone and gives false.
    /// </summary>
    public bool Run()
    {
        if (!isActiveAndEnabled)
        {
            return false;
        }
        GetComponent<Button>().onClick.Invoke();
        return true;
    }
}
