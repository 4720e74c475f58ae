/*
 * Each frame, shows or hides a blocker card according to whether the artifacts controller reports
 * an active artifact. While the card is shown, it fills the card with the artifact's name followed
 * by a localized suffix, the artifact's description, min and max minute labels, and a slider of
 * the remaining active time. The slider's maximum is taken once, on the frame the card turns on,
 * so the slider then drains from full as the time runs down.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ActiveArtifactCardBlocker : MonoBehaviour
{
    /// <summary>
    /// Kept inactive whenever there is no controller or no active artifact.
    /// </summary>
    [SerializeField] private GameObject _blockerCard;
    [SerializeField] private Slider _timeLeftSlider;

    [Header("Text elements")]
    [SerializeField] private TextMeshProUGUI _effectActivatedText;
    [SerializeField] private TextMeshProUGUI _timeLeftText;
    [SerializeField] private TextMeshProUGUI _minTimeText;
    [SerializeField] private TextMeshProUGUI _maxTimeText;
    [SerializeField] private TextMeshProUGUI _descText;
    
    [Header("Localization")]
    [SerializeField] private ObjectLocalizedText _effectActivatedLocalization;
    [SerializeField] private ObjectLocalizedText _timeLeftLocalization;
    [SerializeField] private ObjectLocalizedText _minuteLocalization;
    
    /// <summary>
    /// Refreshes the localized texts once at start; Update refreshes them again on every frame the
    /// card is shown.
    /// </summary>
    void Start()
    {
        _effectActivatedLocalization.updateText();
        _timeLeftLocalization.updateText();
        _minuteLocalization.updateText();
    }
    
    void Update()
    {
        ArtifactsController art = GlobalDataContainer.It.ArtifactsController;
        if (art == null)
        {
            // With no controller the card is hidden on every frame, whatever its state.
            _blockerCard.SetActive(false);
            return;
        }
        else if(art.ActiveArtifact == null && _blockerCard.activeInHierarchy)
        {
            _blockerCard.SetActive(false);
            return;
        }
        else if(art.ActiveArtifact != null && !_blockerCard.activeInHierarchy)
        {
            _blockerCard.SetActive(true);
            // The maximum is set only on the inactive-to-active transition, so later frames
            // compare the remaining time against the time left at that moment.
            _timeLeftSlider.maxValue = art.GetActiveArtifactRemainingActiveTime();
        }

        // Also runs on the frame the card was just switched on, provided its parents are active,
        // so the texts are filled immediately.
        if (art.ActiveArtifact != null && _blockerCard.activeInHierarchy)
        {
            _effectActivatedLocalization.updateText();
            _timeLeftLocalization.updateText();
            _minuteLocalization.updateText();
            
            art.ActiveArtifact.Data.Name.updateText();
            string artName = art.ActiveArtifact.Data.Name.getText(); 
            
            artName += _effectActivatedLocalization.getText();
            _effectActivatedText.text = artName;

            _descText.text = art.ActiveArtifact.Data.Desc.getText();

            _timeLeftText.text = _timeLeftLocalization.getText();
            // The lower bound is fixed at zero minutes; the upper bound shows the remaining
            // minutes.
            _minTimeText.text = $"0 {_minuteLocalization.getText()}";
            _maxTimeText.text =
                $"{art.GetActiveArtifactRemainingActiveTimeInMunutes()} {_minuteLocalization.getText()}";
            _timeLeftSlider.value = art.GetActiveArtifactRemainingActiveTime();
        }
    }
}
