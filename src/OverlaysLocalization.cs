/*
 * Sets up the localized labels of the overlay buttons and adds keybinding hints to them once the
 * input system is ready. Awake refreshes the label texts straight away. Update polls each frame
 * until the input actions and one of their keybindings exist. At that point, it appends the hints,
 * refreshes the texts in their wrappers, registers for events, and stops polling by setting
 * inputSystemLoaded.
 */
using UnityEngine;

public class OverlaysLocalization : MonoBehaviour
{
    public ObjectLocalizedText OverlaysLocalizedText;
    public ObjectLocalizedText PrioritiesText;
    public ObjectLocalizedText LightsText;
    public ObjectLocalizedText DecorationsText;
    public ObjectLocalizedText TorturesText;
    public ObjectLocalizedText LegendsText;
    public ObjectLocalizedText ResearchText;
    public ObjectLocalizedText DevilsText;
    public ObjectLocalizedText PopulationText;
    bool inputSystemLoaded = false;
    void Awake()
    {
        // OverlaysLocalizedText is not refreshed here. It is only registered for events once the
        // input system has loaded.
        PrioritiesText.updateText();
        LightsText.updateText();
        DecorationsText.updateText();
        TorturesText.updateText();
        LegendsText.updateText();
        ResearchText.updateText();
        DevilsText.updateText();
        PopulationText.updateText();

    }
    void Update()
    {
        // Once the setup has run, the flag makes every later frame return at once.
        if (inputSystemLoaded)
            return;
        if (GlobalDataContainer.It.inputSystem != null && GlobalDataContainer.It.inputSystem.Input != null)
        {
            // This binding is the only one checked as a sign that the keybindings are ready. The
            // hints are appended before the wrappers are refreshed.
            if (GlobalDataContainer.It.inputSystem.Input.Keybindings.SwitchPrioritiesVisibility != null)
            {


                AddKeybindingHints();
                PrioritiesText.updateTextInContainerWrapper();
                LightsText.updateTextInContainerWrapper();
                DecorationsText.updateTextInContainerWrapper();
                TorturesText.updateTextInContainerWrapper();
                LegendsText.updateTextInContainerWrapper();
                ResearchText.updateTextInContainerWrapper();
                DevilsText.updateTextInContainerWrapper();
                PopulationText.updateTextInContainerWrapper();
                PrioritiesText.registerEventStandalone();
                LightsText.registerEventStandalone();
                DecorationsText.registerEventStandalone();
                TorturesText.registerEventStandalone();
                LegendsText.registerEventStandalone();
                ResearchText.registerEventStandalone();
                DevilsText.registerEventStandalone();
                PopulationText.registerEventStandalone();
                OverlaysLocalizedText.registerEventStandalone();
                inputSystemLoaded = true;
            }
        }

    }
    void AddKeybindingHints()
    {

        var keys = GlobalDataContainer.It.inputSystem.Input.Keybindings;
        // Seven labels get a hint. TorturesText is refreshed and registered with the others but
        // gets no hint.
        KeyBindingController.appendKeybindHint(this.ResearchText, keys.ToggleResearch);
        KeyBindingController.appendKeybindHint(this.PrioritiesText, keys.SwitchPrioritiesVisibility);
        KeyBindingController.appendKeybindHint(this.LightsText, keys.ShowHideLights);
        KeyBindingController.appendKeybindHint(this.DecorationsText, keys.ShowHideDecorations);
        KeyBindingController.appendKeybindHint(this.LegendsText, keys.ShowHideLegendsOverlay);
        KeyBindingController.appendKeybindHint(this.DevilsText, keys.OnShowHideDevils);
        KeyBindingController.appendKeybindHint(this.PopulationText, keys.OpenSimList);
    }

}
