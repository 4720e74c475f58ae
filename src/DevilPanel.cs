/*
 * Panel for one selected devil, showing its avatar, name, effect description and remaining time.
 * SetParams accepts a ConstructionObject, hides the panel unless it is a DevilObject, and
 * otherwise fills the visuals once. onFixedUpdate rewrites the countdown on every call and hides
 * the panel once no devil is selected.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DevilPanel : BaseConstructionPanel
{
    [Header("Devil Panel")]
    [SerializeField] ObjectLocalizedText timeLeftText;
    [SerializeField] TextMeshProUGUI effectTextSlot;
    [SerializeField] TextMeshProUGUI nameTextSlot;
    [SerializeField] Image avatarImage;

    DevilObject selectedDevil;


    public override void onFixedUpdate()
    {
        if (selectedDevil == null)
        {
            hidePanel();
            return;
        }

        // devilTime is truncated to whole seconds and wrapped in a red color tag, and that tagged
        // value is appended after the localized label.
        timeLeftText.appendAfterText = "<color=#aa0000>" + formatTimeHoursMinSeconds((int)selectedDevil.devilTime) + "</color>";
        timeLeftText.optionalTextContainer.text = timeLeftText.getText() + ": " + timeLeftText.appendAfterText;
    }

    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        // Any construction that is not a DevilObject turns into null here and hides the panel.
        selectedDevil = (obj as DevilObject);
        if (selectedDevil == null)
        {
            hidePanel();
            return;
        }
        updateVisuals();
        timeLeftText.updateText();
    }

    #region View Visibility
    /// <summary>
    /// Hiding only switches off the visual root; selectedDevil stays as it was.
    /// </summary>
    public override void hidePanel()
    {
        visual.SetActive(false);
    }
    #endregion

    #region Control
    protected override void onStart()
    {
    }

    protected override void onUpdate()
    {
    }
    #endregion

    #region Control Visuals
    private void updateVisuals()
    {
        updateAvatar();
        updateName();
        updateEffectText();
    }
    private void updateAvatar()
    {
        avatarImage.sprite = selectedDevil.construct.DevilAvatar;
    }
    private void updateName()
    {
        nameTextSlot.text = selectedDevil.UsedDevilName;
    }
    private void updateEffectText()
    {
        // The description text is refreshed before it is read, so the slot shows the current
        // localized text.
        selectedDevil.construct.DevilDescText.updateText();
        effectTextSlot.text = selectedDevil.construct.DevilDescText.getText();
    }
    #endregion

    /// <summary>
    /// For example, 3725 seconds gives 62 minutes and 1 hour, leaving 2 minutes and 5 seconds,
    /// which prints "01:02:05"; hours above 99 print more than two digits.
    /// </summary>
    private string formatTimeHoursMinSeconds(int time)
    {
        int minutes = time / 60;
        int hours = minutes / 60;
        int resetMin = minutes - hours * 60;
        int resetSeconds = time - hours * 3600 - resetMin * 60;

        string res = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, resetMin, resetSeconds);

        return res;
    }
}
