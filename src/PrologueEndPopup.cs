/*
 * Fills the prologue end popup's number and title texts whenever it is enabled. It uses the
 * current scenario and reuses the formatting from ScenarioEndPopUpController. It activates its
 * animation elements on enable and deactivates them on disable.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// For animated popup, should be as simple as possible.
/// </summary>
public class PrologueEndPopup : MonoBehaviour
{
    [SerializeField]
    private ScenarioEndPopUpController _popupController;

    [SerializeField]
    private Transform _animationElements;

    [Header("Text")]
    [SerializeField]
    private TextMeshProUGUI _descriptionNumberText;
    [SerializeField]
    private TextMeshProUGUI _descriptionTitleText;

    private void OnEnable()
    {
        if (_animationElements) //check null for mistakes made in editor
        {
            _animationElements.gameObject.SetActive(true);
        }

        // The text is rebuilt on every enable, so it matches whichever scenario is current at that
        // moment.
        ScenarioConfig configObject = GlobalDataContainer.It.scenarioController.currentScenario;
        _descriptionNumberText.text = _popupController.HandleDescriptionText(configObject);
        _descriptionTitleText.text = _popupController.HandleTitleText(configObject);
    }

    private void OnDisable()
    {
        _animationElements.gameObject.SetActive(false);
    }
}
