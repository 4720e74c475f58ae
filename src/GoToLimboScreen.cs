using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using ZalvaTor;

using TMPro;

public class GoToLimboScreen : BaseComponentCacheBehaviour
{
    
    public Button OkButton;
    public TextMeshProUGUI nameField;
    
    void Start()
    {
        initLocalization();
    }

    void initLocalization()
    {
        foreach(var text in localizedTexts)
        {
            text.registerEventStandalone();
        }
    }

    public List<ObjectLocalizedText> localizedTexts = new List<ObjectLocalizedText>();    

    #region PopupCommands

    /// <summary>
    /// Every death invokes its character's onDeath; the popup shows only while hidden, so a second
    /// death at the same time leaves the first name shown.
    /// </summary>
    public void showScreen(Character character)
    {                
        character.onDeath.Invoke();
        if (!IsActiveSelf())
        {
            nameField.text = character.charParams.GetSimName();
            SetActive(true);
        }
    }
    /// <summary>
    /// The popup destroys its own object, so a screen that was closed cannot be shown again.
    /// </summary>
    public void closePopup()
    {
        SetActive(false);
        Destroy(gameObject);
    }

    #endregion PopupCommands
}
