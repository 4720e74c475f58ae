/*
 * Drives one artifact card, which shows a front, back or empty face, a "new" overlay, and a minute
 * chooser whose price is minutes × 60 × CostPerSecond in blue crystals. The panel binds an
 * artifact through ApplyData. Hover events flip between the front and the back and swap the
 * use-button variants. Update polls the artifacts controller every frame to refresh button states
 * and the durability label, and asks the panel to redraw on the frame this slot's artifact stops
 * being active. Using the artifact deducts the crystals and passes the chosen time to UseArtifact
 * in seconds.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactsCardSlot : MonoBehaviour
{
    /// <summary>
    /// Asked to redraw its page through UpdateView when this slot's artifact stops being the active
    /// one.
    /// </summary>
    [SerializeField] private ArtifactsCardPanel _Panel = null;
    [SerializeField] private GameObject FrontPage;
    [SerializeField] private GameObject BackPage;
    [SerializeField] private GameObject EmptyPage;
    [SerializeField] private Animator _OverlayNewArtifact;

    [Header("Buttons")]
    [SerializeField] private Button UseButton1;
    [SerializeField] private Button UseButton2;
    [SerializeField] private Button _increaseTimeButton;
    [SerializeField] private Button _decreaseTimeButton;

    [Header("Texts")]
    [SerializeField] private TextMeshProUGUI NameLabel;
    [SerializeField] private TextMeshProUGUI DescLabel;
    [SerializeField] private TextMeshProUGUI CostLabel;
    [SerializeField] private TextMeshProUGUI _activeForLabel;
    [SerializeField] private TextMeshProUGUI CurrentTimeLabel;
    [SerializeField] private TextMeshProUGUI DurabilityLabel;
    [SerializeField] private TextMeshProUGUI DurabilityValueLabel;
    [SerializeField] private Image Icon;
    
    [Header("Localization")]
    [SerializeField] private ObjectLocalizedText _durabilityText;
    [SerializeField] private ObjectLocalizedText _minuteText;
    [SerializeField] private ObjectLocalizedText _activeEffectForText;

    private Artifact _Artifact = null;
    /// <summary>
    /// Null until the first ApplyData; until then Update skips all controller-driven work.
    /// </summary>
    private ArtifactsController _ArtifactsController = null;

    /// <summary>
    /// Whether this slot's artifact was the active one on the previous frame, used to detect the
    /// active-to-inactive edge.
    /// </summary>
    private bool _WasArtifactActive = false;
    /// <summary>
    /// Chosen minutes. DecreaseChosenTime never lowers it below 1, and it is reset to 1 on every
    /// ApplyData and after a successful use.
    /// </summary>
    private int _chosenMinutesAmount = 1;
    /// <summary>
    /// Starts at −1 so the first Update normally writes the durability label; afterwards the label
    /// is rewritten only when the minute count changes.
    /// </summary>
    private int _previousRemainingTime = -1;
    private float _Offset = 0.0f;

    void Start()
    {
        _durabilityText.updateText();
        _minuteText.updateText();
        _activeEffectForText.updateText();
    }

    /// <summary>
    /// No upper limit is enforced here. The cap comes from UpdateButtonsActivity disabling the
    /// increase button.
    /// </summary>
    public void IncreaseChosenTime()
    {
        _chosenMinutesAmount++;
        
        DisplayChosenTimeAmount();
        UpdateDisplaysAndButtons();
    }

    public bool IsMatchingArtifact(ArtifactData data)
    {
        // Compares data by reference; an empty slot never matches.
        return _Artifact != null && _Artifact.Data == data;
    }

    public void DecreaseChosenTime()
    {
        if (_chosenMinutesAmount == 1)
        {
            return;
        }
        
        _chosenMinutesAmount--;
        DisplayChosenTimeAmount();
        UpdateDisplaysAndButtons();
    }

    private void DisplayChosenTimeAmount()
    {
        CurrentTimeLabel.text = $"{_chosenMinutesAmount} {_minuteText.getText()}";
    }

    private void UpdateDisplaysAndButtons()
    {
        // Price in crystals: for example, 3 minutes at 2 per second is 3 × 60 × 2 = 360.
        int price = (  _chosenMinutesAmount * 60) * _Artifact.Data.CostPerSecond;
        CostLabel.text = $"{price}";
    }
    
    private void ShowOverlayIfNew()
    {
        // Starts the overlay animation at a random point of its cycle, so overlays shown together
        // are out of phase.
        _OverlayNewArtifact.ForceStateNormalizedTime(UnityEngine.Random.Range(0f,1f));
        _OverlayNewArtifact.gameObject.SetActive(_Artifact != null && _Artifact.IsNew);
    }

    public void ApplyData(Artifact artifact)
    {
        // The controller is captured here because Update relies on it.
        _ArtifactsController = GlobalDataContainer.It.ArtifactsController;
        _Artifact = artifact;
        ShowOverlayIfNew();
        if (_Artifact != null)
        {
            _durabilityText.updateText();
            _minuteText.updateText();
            _activeEffectForText.updateText();

            _Artifact.Data.Name.updateText();
            NameLabel.text = _Artifact.Data.Name.getText();
            
            _Artifact.Data.Desc.updateText();
            DescLabel.text = _Artifact.Data.Desc.getText();
            
            Icon.sprite = _Artifact.Data.Icon;
            FrontPage.SetActive(true);
            BackPage.SetActive(false);
            EmptyPage.SetActive(false);
            _chosenMinutesAmount = 1;
            DisplayChosenTimeAmount();
            UpdateDisplaysAndButtons();
            _activeForLabel.text = _activeEffectForText.getText();
            DurabilityLabel.text = _durabilityText.getText();

            // A usable artifact shows the plain use button through ButtonHoverOff; any other
            // artifact has both buttons hidden.
            if (_Artifact.Data.Usable)
            {
                ButtonHoverOff();
            }
            else
            {
                UseButton1.gameObject.SetActive(false);
                UseButton2.gameObject.SetActive(false);
            }
        }
        else
        {
            // An empty slot shows only the empty face; the buttons are handled by Update's
            // visibility rule.
            FrontPage.SetActive(false);
            BackPage.SetActive(false);
            EmptyPage.SetActive(true);
        }       
    }

    public void UseClickHandler()
    {
        if(!_Artifact.Data.Usable)
        {
            return;
        }
        
        int price = (  _chosenMinutesAmount * 60) * _Artifact.Data.CostPerSecond;
        var resourceController = GlobalDataContainer.It.resourcesControl;
        var res = resourceController.resourceData.findResource(ResourceType.BLUE_CRYSTALS);
        // If the crystals fall short, nothing is charged and the chosen time is kept.
        if (res.Value >= price)
        {
            var cost = new ResourcesValues
            {
                resourceValues = new List<ResourceValue>()
                {
                    new ResourceValue()
                    {
                        type = ResourceType.BLUE_CRYSTALS,
                        value = price
                    },
                },
            };
            resourceController.resourceData.decreaseResources(cost);
            resourceController.updateUI();
            // The controller takes seconds, so 2 chosen minutes are passed as 120.
            GlobalDataContainer.It.ArtifactsController.UseArtifact(_Artifact, _chosenMinutesAmount * 60);
            _chosenMinutesAmount = 1;
            DisplayChosenTimeAmount();
            UpdateDisplaysAndButtons();
            // Returns the card to its front face after a successful use.
            onSlotHoverEnd();
        }
    }

    public void onSlotHover()
    {
        // The back face is shown only for a bound artifact that is not currently active, and the
        // "new" overlay is hidden while the back face is up.
        if (_Artifact != null && GlobalDataContainer.It.ArtifactsController.ActiveArtifact != _Artifact)
        {
            FrontPage.SetActive(false);
            BackPage.SetActive(true);
            _OverlayNewArtifact.gameObject.SetActive(false);
        }
    }

    public void onSlotHoverEnd()
    {
        if (_Artifact != null)
        {
            FrontPage.SetActive(true);
            BackPage.SetActive(false);
            ShowOverlayIfNew();
        }
    }

    public void ButtonHoverOn()
    {
        // UseButton1's interactable flag is set every frame from CanUseArtifact, so the hover
        // variant appears only when the controller allows the use.
        if (_Artifact.Data.Usable && UseButton1.interactable)
        {
            UseButton1.gameObject.SetActive(false);
            UseButton2.gameObject.SetActive(true);
        }
    }

    public void ButtonHoverOff()
    {
        if (_Artifact.Data.Usable)
        {
            UseButton1.gameObject.SetActive(true);
            UseButton2.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        bool displayChanged = false;

        if (_ArtifactsController != null)
        {
            if(_Artifact != null && _Artifact.Data != null)
            {
                UpdateButtonsActivity();
                bool usable = _ArtifactsController.CanUseArtifact(_Artifact);
                UseButton1.interactable = usable;
                int currentRemainingTime = _Artifact.RemainingDurabilityInMinutes();
                if (_previousRemainingTime != currentRemainingTime)
                {
                    DurabilityValueLabel.text = $"{currentRemainingTime} {_minuteText.getText()}";
                    _previousRemainingTime = currentRemainingTime;
                }
            }
            

            // displayChanged is true only on the frame the artifact goes from active to inactive,
            // so the panel redraws once per deactivation.
            bool isArtifactnow = _ArtifactsController.ActiveArtifact != null && _ArtifactsController.ActiveArtifact == _Artifact;

            if (_WasArtifactActive && !isArtifactnow)
            {
                displayChanged = true;
            }

            _WasArtifactActive = isArtifactnow;
        }

        if (displayChanged)
        {
            _Panel.UpdateView();
        }

        // Runs every frame, so it overrides what ApplyData set. The plain button is shown only for
        // a bound, inactive, usable artifact while the hover variant is hidden.
        UseButton1.gameObject.SetActive(_Artifact != null && !_WasArtifactActive && _Artifact.Data.Usable && !UseButton2.gameObject.activeSelf);
    }

    private void UpdateButtonsActivity()
    {

        if (_chosenMinutesAmount == 1)
        {
            _decreaseTimeButton.interactable = false;
        }
        else
        {
            _decreaseTimeButton.interactable = true;
        }

        // Increase is disabled when the next minute is unaffordable, the current choice is
        // unaffordable, or the choice already equals the remaining durability in minutes. For
        // example, with 100 crystals at 1 per second and 1 minute chosen, 120 > 100 disables it.
        int price_for_plus = ((_chosenMinutesAmount + 1) * 60) * _Artifact.Data.CostPerSecond;
        int price_for_one = (_chosenMinutesAmount  * 60) * _Artifact.Data.CostPerSecond;
        float crystals = GlobalDataContainer.It.resourcesControl.resourceData.getValue(ResourceType.BLUE_CRYSTALS);

        if(price_for_plus > crystals || price_for_one > crystals || _chosenMinutesAmount == _Artifact.RemainingDurabilityInMinutes())
        {
            _increaseTimeButton.interactable = false;
        }
        else
        {
            _increaseTimeButton.interactable = true;
        }

        // The hover use button is clickable only if the current choice is affordable.
        if (price_for_one > crystals)
        {
            UseButton2.interactable = false;
        }
        else
        {
            UseButton2.interactable = true;
        }
    }
}
