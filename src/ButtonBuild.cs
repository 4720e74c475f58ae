/*
 * Build button that swaps its sprite among deactivated, active and ready states and wires up a
 * localized label on Awake.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;


public class ButtonBuild : BaseComponentCacheBehaviour
{
    [Header("Button Build")]
    public Button buttonBuild;
    public Sprite deactivatedButton;
    public Sprite activeButton;
    public Sprite readyButton;
    /// <summary>
    /// When false, setAsReady and setAsActive do nothing, while setAsDeactivated still applies.
    /// </summary>
    public bool isActivated = true;
    public TextMeshProUGUI buttonText;

    public ObjectLocalizedText buttonLocalizedText;

    public void reset() {
        setAsDeactivated();
    }

    protected virtual void Awake()
    {
        initLocalization();
    }

    /// <summary>
    /// Routes the localized text into buttonText when one is assigned, then calls
    /// registerEventStandalone.
    /// </summary>
    void initLocalization() {
        if (buttonText != null) {
            buttonLocalizedText.optionalTextContainer = buttonText;
        }

        buttonLocalizedText.registerEventStandalone();
    }

    public void setAsReady()
    {
        if (isActivated)
        {
            buttonBuild.image.sprite = readyButton;
            if (buttonText)
            {
                buttonText.enabled = true;
                buttonText.color = Color.white;
            }
        }
    }

    public void setAsActive()
    {
        if (isActivated)
        {

            buttonBuild.image.sprite = activeButton;
            if (buttonText)
            {
                buttonText.enabled = true;
                buttonText.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Leaves the text's enabled state unchanged and only recolors it with the shared tip-window
    /// text color.
    /// </summary>
    public void setAsDeactivated()
    {
        buttonBuild.image.sprite = deactivatedButton;
        if (buttonText)
        {
            buttonText.color = GlobalDataContainer.It.constructionPanelUniversalData.tipWindowTextColor;
        }
    }

    /// <summary>
    /// Hiding and showing both go through the inherited SetActive.
    /// </summary>
    public void hide()
    {
        SetActive(false);
    }
    public void show()
    {
        SetActive(true);
    }
}
