/*
 * Drives a toolbar of five tool buttons (select, build, cancel, deconstruct, dig). setState lights
 * exactly one of them, or none. Each button's localized label gets its keyboard shortcut appended
 * in parentheses. Start hooks the labels to the language-change event so they re-translate, and
 * Update waits for the input system to come up before writing the shortcut suffixes a single time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class ActionPanelUI : BaseComponentCacheBehaviour
{
    public enum ActionPanelState
    {
        /// <summary>
        /// NONE is -1, so the named states start at 0; setState has no case for it and leaves every
        /// button off.
        /// </summary>
        NONE = -1,
        SELECT,
        BUILD,
        CANCEL,
        DECONSTRUCT,
        DIG
    }
    public ActionPanelState currentState;

    public ButtonState select;
    public ButtonState build;
    public ButtonState cancel;
    public ButtonState deconstruct;
    public ButtonState dig;

    public ObjectLocalizedText selectLabel;
    public ObjectLocalizedText digLabel;
    public ObjectLocalizedText buildLabel;
    public ObjectLocalizedText deconstructLabel;
    public ObjectLocalizedText cancelLabel;

    /// <summary>
    /// Becomes true once the shortcuts have been written, so Update stops checking.
    /// </summary>
    private bool inputOn = false;
    private void Start()
    {
        selectLabel.registerEventStandalone(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts);
        digLabel.registerEventStandalone(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts);
        buildLabel.registerEventStandalone(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts);
        deconstructLabel.registerEventStandalone(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts);
        cancelLabel.registerEventStandalone(GlobalDataContainer.It.mainSettings.language.languageChangedEvent, GlobalDataContainer.It.gameTexts);
    }
    private void Update()
    {
        if (!this.inputOn)
        {
            // The bindings come from the input object, which may not exist yet in the first
            // frames; until it does, this check repeats every frame.
            if (GlobalDataContainer.It.inputSystem.Input != null)
            {
                updateAllShortcuts();
                inputOn = true;
            }
        }
    }
    public void updateAllShortcuts()
    {
        // Public, so it can be called again to refresh the labels; each call assigns the suffix
        // rather than adding to it.
        HellArchitect.KeybindingsActions actions = GlobalDataContainer.It.inputSystem.Input.Keybindings;
        updateKeyBindInText(selectLabel, actions.KeyBind_Select);
        updateKeyBindInText(digLabel, actions.KeyBind_Dig);
        updateKeyBindInText(buildLabel, actions.KeyBind_Build);
        updateKeyBindInText(deconstructLabel, actions.KeyBind_Deconstruct);
        updateKeyBindInText(cancelLabel, actions.KeyBind_Cancel);
    }
    private void updateKeyBindInText(ObjectLocalizedText text, InputAction action)
    {
        // An action with no bindings gets no suffix, but its label is still refreshed.
        if (action.bindings.Count > 0)
        {
            text.appendAfterText = " (" + getLastCharacterFromKeybind(action).ToString() + ")";
        }
        text.updateText();
    }
    private char getLastCharacterFromKeybind(InputAction action)
    {
        // Uses the last binding and the last character of its path, e.g. a path ending in "/q"
        // yields 'q' and the label ends with " (q)".
        var default_path = action.bindings[action.bindings.Count - 1].path;
        return default_path[default_path.Length - 1];
    }
    public void hidePanel()
    {
        SetActive(false);
    }
    public void showPanel()
    {
        SetActive(true);
    }
    public void setState(ActionPanelState newState)
    {
        // All buttons are reset first so at most one ever shows its on sprite.
        select.setOffSprite();
        build.setOffSprite();
        cancel.setOffSprite();
        deconstruct.setOffSprite();
        dig.setOffSprite();
        switch (newState)
        {
            case ActionPanelState.SELECT:
                select.setOnSprite();
                break;
            case ActionPanelState.DIG:
                dig.setOnSprite();
                break;
            case ActionPanelState.DECONSTRUCT:
                deconstruct.setOnSprite();
                break;
            case ActionPanelState.CANCEL:
                cancel.setOnSprite();
                break;
            case ActionPanelState.BUILD:
                build.setOnSprite();
                break;
        }
    }
}
