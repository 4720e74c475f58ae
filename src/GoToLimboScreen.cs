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
    /// Works only while the popup is hidden, so a second death shown at the same time is ignored
    /// and its onDeath is not invoked.
    /// </summary>
    public void showScreen(Character character)
    {                
        if (!IsActiveSelf())
        {
            nameField.text = character.charParams.GetSimName();
            character.onDeath.Invoke();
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
