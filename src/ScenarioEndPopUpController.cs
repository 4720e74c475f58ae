/*
 * The end-of-scenario popup. Start hides it, registers it in GlobalDataContainer as the active
 * popup controller and refreshes its localized texts. HandleScenarioEndPopup fills the image and
 * texts from the current scenario and shows the popup. The title and description helpers format
 * the text, and PrologueEndPopup uses them as well. The button handlers either hide the popup or
 * ask the scene loader for the next scenario, the main menu or the sandbox.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor;


public class ScenarioEndPopUpController : MonoBehaviour
{
    [SerializeField]
    Transform _scenarioParentToActivate;
    [SerializeField]
    private Image _imageToReplaceFromScenario;

    [SerializeField]
    private TextFormattingSO _formattingSO;
    [SerializeField]
    private SceneLoaderSO _sceneLoaderSO;

    [Header("Text")]
    [SerializeField]
    private TextMeshProUGUI _headerText;
    [SerializeField]
    private TextMeshProUGUI _keepPlayingText;
    [SerializeField]
    private TextMeshProUGUI _nextScenarioText;
    [SerializeField]
    private TextMeshProUGUI _descriptionNumberText;
    [SerializeField]
    private TextMeshProUGUI _descriptionTitleText;

    [Header("Localization")]
    [SerializeField]
    private ObjectLocalizedText _headerLocalization;
    [SerializeField]
    private ObjectLocalizedText _keepPlayingLocalization;
    [SerializeField]
    private ObjectLocalizedText _nextScenarioLocalization;
    [SerializeField]
    private ObjectLocalizedText _descriptionLocalization;  

    private void Start()
    {
        // The popup stays hidden until HandleScenarioEndPopup is called.
        _scenarioParentToActivate.gameObject.SetActive(false);

        GlobalDataContainer.It.PopUpController = this;

        // This will refresh localization for all texts of the popup
        _headerLocalization.updateText();
        _keepPlayingLocalization.updateText();
        _nextScenarioLocalization.updateText();
        _descriptionLocalization.updateText();
    }

    /// <summary>
    /// Can still be called from editor context menu
    /// </summary>
    [ContextMenu("Test Scenario End Popup")]
    public void HandleScenarioEndPopup()
    {        
        ScenarioConfig configObject = GlobalDataContainer.It.scenarioController.currentScenario;

        // The picture comes from the scenario's own end image.
        _imageToReplaceFromScenario.sprite = configObject.ScenarioEndImage;

        // Texts are refreshed again here in case the language changed after Start.
        _headerLocalization.updateText();
        _keepPlayingLocalization.updateText();
        _nextScenarioLocalization.updateText();
        _descriptionLocalization.updateText();

        _descriptionNumberText.text = HandleDescriptionText(configObject);
        _descriptionTitleText.text = HandleTitleText(configObject);
        _headerText.text =  _headerLocalization.getText();
        _keepPlayingText.text = _keepPlayingLocalization.getText();
        _nextScenarioText.text = _nextScenarioLocalization.getText();

        _scenarioParentToActivate.gameObject.SetActive(true);
    }

    /// <summary>
    /// Two prefixes are applied in order. The result is the brown prefix, then the Ruba prefix,
    /// then the localized scenario title.
    /// </summary>
    public string HandleTitleText(ScenarioConfig scenario)
    {
        string chapterTitleText = scenario.localization.GetTextLocalized();

        chapterTitleText = _formattingSO.PrefixWithRuba(chapterTitleText);
        chapterTitleText = _formattingSO.PrefixWithBrown(chapterTitleText);

        return chapterTitleText;
    }

    public string HandleDescriptionText(ScenarioConfig scenario)
    {
        // The template is upper-cased before the placeholder is replaced. Because the inserted
        // number label is also upper-cased, the whole description ends up in capitals.
        string localizedBigText = _descriptionLocalization.getText().ToUpper();

        string stringToRemoveRightSide = string.Empty;

        // Without a number label, "$NUMBER" is removed instead of filled in.
        if(scenario.DisplayNumberLabelOnStart)
        {
           stringToRemoveRightSide = scenario.DisplayNumberLocalization.GetTextLocalized().ToUpper();
        }

        localizedBigText = localizedBigText.Replace("$NUMBER", stringToRemoveRightSide);
        // The "$NAME" placeholder is passed to the formatting object's ReplaceToEmpty.
        localizedBigText = _formattingSO.ReplaceToEmpty(localizedBigText, "$NAME");        

        return localizedBigText;
    }

    // Button
    public void HandleKeepPlayingButton()
    {
        // This only hides the popup. The current scene keeps running.
        _scenarioParentToActivate.gameObject.SetActive(false);
    }

    [ContextMenu("TEST Next Scenario")]
    public void HandleNextScenarioButton()
    {
        // The next scenario is read from the currently running scenario's configuration.
        ScenarioConfig nextScenario = GlobalDataContainer.It.scenarioController.currentScenario.NextScenario;
        _sceneLoaderSO.LoadScenario(nextScenario, -1);
    }
    public void HandleMainMenuButton()
    {
        _sceneLoaderSO.LoadMainMenu();
    }
    public void HandlePlaySandboxButton()
    {
        _sceneLoaderSO.LoadSandbox();
    }
}
