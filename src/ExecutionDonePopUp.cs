/*
 * A popup that pauses the game, shows the executed sinner's name and essence reward, and resumes
 * the game and destroys itself when closed.
 */
using TMPro;
using UnityEngine;

public class ExecutionDonePopUp : BaseComponentCacheBehaviour
{
    [SerializeField] private TextMeshProUGUI _descriptionField;
    

    private void Awake()
    {
        // Registers itself only if no panel is registered yet.
        if (!GlobalDataContainer.It.SimExecutedPanel)
            GlobalDataContainer.It.SimExecutedPanel = this;
    }
    

    public void ShowExecutionScreen(Character character, int reward)
    {
        GlobalDataContainer.It.timeController.onPauseEnabled();
        string text = string.Format(
            $"You've executed your sinner {character.charParams.GetSimName()}." +
            $" This sinner's soul grants you {reward} essence points. " +
            "Spend them well!");
        _descriptionField.SetText(text);
        SetActive(true);
    }

    public void ClosePopup()
    {
        // Destroying the object makes the popup single use. The registry's reference then becomes
        // a destroyed object.
        SetActive(false);
        GlobalDataContainer.It.timeController.onPauseDisabled();
        Destroy(gameObject);
    }
}
