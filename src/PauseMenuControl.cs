/*
 * Controls the in-game pause menu. With the menu closed, Escape first lets an open card close
 * itself. Otherwise a coroutine captures a screenshot at the end of the frame and opens the menu,
 * but only when the map's selection action is current; if it is not, the coroutine just switches
 * to that action. While the menu is open, the timer is paused, camera panning is locked and a UI
 * cursor follows the mouse. Escape first closes any save, load, settings or quit sub-panel, and
 * only then closes the menu, restoring the timer and panning.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalvaTor;
using ZalvaTor.HellArchitect.Map;
using ZalvaTor.HellArchitect.Map.Actions;

public class PauseMenuControl : BaseObject {

    public GameTimerControler timerController;
    public LoadMenuControl loadMenuControl;
    public SaveMenuControl saveMenuControl;
    public GameObject quitToMainMenuControl;
    public Button saveButton;
    public GameObject pausePanelObject;
    public GameSettingsPanel gameSettingsPanel;

    bool isPauseMenuOn = false;

    public Image cursorUI;
    Transform cursorUITransform = null;

    public LocalizationEvent languageChangedEvent;
    public List<ObjectLocalizedText> pauseMenuTexts;

    /// <summary>
    /// Whether the timer was already paused when the menu opened; closing unpauses only if it was
    /// not.
    /// </summary>
    bool pausedBeforeShow = false;

    bool takeScreenshot = false;

    //cancel card
    public static CloseCardButton CloseCardButton;

    /// <summary>
    /// Screen-invert state saved by showPauseMenu and restored by hidePauseMenu. It starts false,
    /// so hiding before any show turns inversion off.
    /// </summary>
    private bool invertBckp;

    public override void onChangeState(GameSystem.GameState newState) {
        base.onChangeState(newState);
    }

    protected override void Awake() {
        base.Awake();
        this.cursorUITransform = this.cursorUI.transform;
        this.initLocalization();
    }

    private void initLocalization(){
        foreach (var item in pauseMenuTexts) {
            item.registerEventStandalone();
        }
    }

    void updateSaveButton()
    {
        // The save button follows the global isSaveEnabled setting each time the menu is shown.
        if (GlobalDataContainer.It.mainSettings.isSaveEnabled == true)
            this.saveButton.interactable = true;
        else this.saveButton.interactable = false;
    }

    public void Update() {
        if (Keyboard.current.escapeKey.wasPressedThisFrame) {
            if (this.isPauseMenuOn) {
                //if sub windows are on first escape is to close those windows
                if (this.loadMenuControl.IsActiveSelf() || this.saveMenuControl.IsActiveSelf() || this.gameSettingsPanel.panel.activeSelf || this.quitToMainMenuControl.activeSelf) {
                    // Escape is ignored while the save menu's input or yes/no panels are up.
                    // Changed settings ask for confirmation; otherwise all sub-panels close at
                    // once.
                    if (!this.saveMenuControl.isInputPanelOn() && !this.saveMenuControl.isYesNoPanelOn() && !this.saveMenuControl.isYesNoLoadGamePanelOn() && !this.saveMenuControl.isYesNoDeleteSavePanelOn()) {
                        if (this.gameSettingsPanel.isActiveAndEnabled && gameSettingsPanel.CheckIfSettingsWereChanged()) {
                            if (this.gameSettingsPanel.blockerImage != null) {
                                this.gameSettingsPanel.blockerImage.enabled = false;
                            }

                            if (this.gameSettingsPanel.blockerRenderer != null) {
                                this.gameSettingsPanel.blockerRenderer.enabled = false;
                            }

                            gameSettingsPanel.yesOrNoSaveSettings.Show();
                        } else {
                            this.loadMenuControl.SetActive(false);
                            this.saveMenuControl.SetActive(false);
                            this.quitToMainMenuControl.SetActive(false);
                            this.gameSettingsPanel.Hide();
                        }                    
                    }

                } else {
                    // Closing with Escape mirrors resumeClicked.
                    if (this.pausedBeforeShow == false)
                        this.timerController.onPauseDisabled();

                    GlobalDataContainer.It.camsMgr.baseCamera.LockPan = false;
                    this.isPauseMenuOn = false;
                    this.hidePauseMenu();
                    this.cursorUI.enabled = false;
                }
            }
            else {
                // If a card close button is registered and Run returns true, this Escape only
                // closes the card and no menu opens.
                var takeScreenshot = true;
                //check card
                if (CloseCardButton != null &&
                    CloseCardButton.gameObject != null &&
                    CloseCardButton.Run()) {
                    takeScreenshot = false;
                }

                if (takeScreenshot) {
                    StartCoroutine(this.takeScreenshotCo());
                }
            }
        }

        if (this.isPauseMenuOn == true) {
            // The UI cursor follows the mouse every frame while the menu is open.
            this.cursorUITransform.position = Mouse.current.position.ReadValue();
        }
    }

    private IEnumerator takeScreenshotCo() {
        // Waiting for the end of the frame captures the rendered scene before the menu panel
        // appears. The size is 78% by 80% of the screen, truncated, e.g. 1920 by 1080 gives 1497
        // by 864.
        yield return new WaitForEndOfFrame();

        ScreenshotTaker.TakeScreenshot((int)(Screen.width * 0.78), (int)(Screen.height * 0.8));

        yield return this.loadMenu();
    }

    private IEnumerator loadMenu() {
        var mapInteraction = GlobalDataContainer.It.MapInteractionController;
        var selectAction = mapInteraction.selectionAction;
        var currentAction = mapInteraction.currentMapAction;
        // The menu opens only when selection is the current map action; otherwise this Escape just
        // switches to selection, and another press is needed.
        if (currentAction == selectAction) {
            GlobalDataContainer.It.camsMgr.baseCamera.LockPan = true;
            this.pausedBeforeShow = this.timerController.isPaused;
            this.timerController.onPauseEnabled();
            this.isPauseMenuOn = true;
            this.cursorUI.enabled = true;

            this.showPauseMenu();
        } else {
            mapInteraction.onTrySelectAction(selectAction.type);
        }
        yield return null;

    }

    public void showPauseMenu() {
        invertBckp = ScreenInvertProcessor.UseInvert;
        ScreenInvertProcessor.UseInvert = false;
        
        this.pausePanelObject.SetActive(true);
        this.loadMenuControl.SetActive(false);
        this.updateSaveButton();
    }

    public void hidePauseMenu() {
        ScreenInvertProcessor.UseInvert = invertBckp;
        pausePanelObject.SetActive(false);
        loadMenuControl.SetActive(false);
    }

    public void resumeClicked() {
        if (this.isPauseMenuOn == true) {
            if (this.pausedBeforeShow == false)
                this.timerController.onPauseDisabled();

            GlobalDataContainer.It.camsMgr.baseCamera.LockPan = false;

            this.isPauseMenuOn = false;
            this.hidePauseMenu();
            this.cursorUI.enabled = false;
        }
    }

    /// <summary>
    /// Sub-panels are activated and then refreshed with onActive; Update closes them on Escape.
    /// </summary>
    public void saveClicked() {
        this.saveMenuControl.SetActive(true);
        this.saveMenuControl.onActive();
    }

    public void loadClicked() {
        this.loadMenuControl.SetActive(true);
        this.loadMenuControl.onActive();
    }

    public void optionsClicked() {
        this.gameSettingsPanel.Show();
    }

    public void quitToMenuClicked() {
        // Language listeners are cleared before returning to the main menu, so objects of this
        // scene are no longer called from that event.
        if (this.languageChangedEvent != null) {
            this.languageChangedEvent.languageChanged.RemoveAllListeners();
        }
        SceneManager.LoadScene("MainMenu");
    }

}
