/*
 * Builds the pause menu on pausePanel with its save and load submenus. BuildPauseMenu makes the
 * controller and the five main buttons, registering their captions for localization. It then
 * builds the save menu with its name entry, overwrite and delete panels, and the load menu. The
 * delete panel wiring and the settings panel come from MainMenuScene. It needs saveLoad and
 * camera2D, so the map and the camera are built first; Slots builds the numbered buttons that both
 * menus list.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The pause menu (Escape while selecting): "Resume", "Save", "Load", "Options", "QuitToMenu". Saving: "SaveSlot<i>"
    /// then (for an empty slot) "type SaveName <name>" and "SaveApply", or for a used slot "SaveYes" first. Loading:
    /// "LoadSlot<i>"; a used save slot's "Delete" asks first ("YesOrNoDeleteSave/Yes"). Options opens the settings panel that
    /// the main menu has too (MainMenuScene.BuildSettings).
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>
        /// Both menus show this many slots, with indexes 0 to 4.
        /// </summary>
        public const int SaveSlots = 5;

        static void BuildPauseMenu()
        {
            var pause = Ctrl<PauseMenuControl>("PauseMenuControl", OrderUi);
            pause.timerController = gdc.timeController;
            pause.pausePanelObject = pausePanel;
            pause.languageChangedEvent = Assets.Language.languageChangedEvent;
            pause.cursorUI = Image("PauseCursor", pausePanel.transform);
            pause.cursorUI.raycastTarget = false;
            // The menu's captions are its texts, in the chosen language.
            System.Func<string, string, UnityEngine.Events.UnityAction, Button> button = (name, caption, click) =>
            {
                var b = Button(name, pausePanel.transform, caption, click);
                pause.pauseMenuTexts.Add(Assets.Loc("PauseMenu", name, caption, b.GetComponentInChildren<TMPro.TextMeshProUGUI>(true)));
                return b;
            };
            button("Resume", "Resume", pause.resumeClicked);
            pause.saveButton = button("Save", "Save", pause.saveClicked);
            button("Load", "Load", pause.loadClicked);
            button("Options", "Options", pause.optionsClicked);
            button("QuitToMenu", "Quit to menu", pause.quitToMenuClicked);
            pause.quitToMainMenuControl = Ui("QuitConfirm", pausePanel.transform, active: false).gameObject;

            var save = Ui<SaveMenuControl>("SaveMenu", pausePanel.transform, active: false);
            save.saveSystem = saveLoad;
            save.cameraControl = camera2D;
            save.savedGameVersionSO = Assets.SaveVersion;
            // The delete callback reads yesNoDeleteSavePanel only when clicked, so that panel can
            // be created further down. The callback stores the slot, marks the request as coming
            // from the save menu and then shows the panel.
            save.elements = Slots("SaveSlot", save.transform, save.elementClicked, slot =>
            {
                save.yesNoDeleteSavePanel.InitIndexOfElementToDelete(slot);
                save.yesNoDeleteSavePanel.SetLoadingFromSavingControl();
                save.yesNoDeleteSavePanel.ActivateDeleteSavePanel();
            });
            save.inputPanel = Ui<NewTextFromInputPanel>("SaveNamePanel", save.transform, active: false);
            save.inputPanel.inputNameField = Ui<TMPro.TMP_InputField>("SaveName", save.inputPanel.transform);
            // Each edit of the name is reported to the panel, and the panel's apply and deny
            // events lead to the save menu's save and deny.
            save.inputPanel.inputNameField.onValueChanged.AddListener(save.inputPanel.nameChanged);
            save.inputPanel.onApplyEvent.AddListener(save.saveClicked);
            save.inputPanel.onDenyEvent.AddListener(save.denyClicked);
            Localized(Button("SaveApply", save.inputPanel.transform, "Save", save.inputPanel.applyClicked));
            Localized(Button("SaveDeny", save.inputPanel.transform, "Cancel", save.inputPanel.denyClicked));
            save.yesNoPanel = Ui<YesOrNoPanel>("OverwritePanel", save.transform, active: false);
            save.yesNoPanel.onYesEvent.AddListener(save.yesNoClicked_Yes);
            save.yesNoPanel.onNoEvent.AddListener(save.yesNoClicked_No);
            Localized(Button("SaveYes", save.yesNoPanel.transform, "Yes", save.yesNoPanel.yesClicked));
            Localized(Button("SaveNo", save.yesNoPanel.transform, "No", save.yesNoPanel.noClicked));
            save.yesNoLoadGame = Ui<YesOrNoLoadGame>("YesOrNoLoadGame", save.transform, active: false);
            save.yesNoDeleteSavePanel = Ui<YesOrNoDeleteSavePanel>("YesOrNoDeleteSave", save.transform, active: false);
            Fill(save.inputPanel);
            Fill(save.yesNoPanel);
            Fill(save);
            pause.saveMenuControl = save;

            var load = Ui<LoadMenuControl>("LoadMenu", pausePanel.transform, active: false);
            // No delete callback is passed, so load slots get no Delete button.
            load.elements = Slots("LoadSlot", load.transform, load.elementClicked);
            Fill(load);
            pause.loadMenuControl = load;
            // The delete panel is wired the way the main menu wires it and is then also given the
            // save menu.
            MainMenuScene.BuildDeletePanel(save.yesNoDeleteSavePanel, load);
            Set(save.yesNoDeleteSavePanel, ("_saveMenuControl", save));

            // The main menu's settings panel, built here with this scene's four callbacks.
            pause.gameSettingsPanel = MainMenuScene.BuildSettings(pausePanel.transform, p => p.SaveAndExit(), p => p.ShowOrNotWannaSaveChangedSettingsPanel(),
                p => p.SaveAndExit(), p => p.Hide());
            Fill(pause);
        }

        /// <summary>
        /// Save or load slots, each a button that picks its index; its texts show in its labels ("Empty" only on an empty
        /// slot), and where delete is given a used slot has a "Delete" button.
        /// </summary>
        static LoadGameElement[] Slots(string name, Transform parent, System.Action<int> clicked, System.Action<int> delete = null)
        {
            var slots = new LoadGameElement[SaveSlots];
            for (int i = 0; i < SaveSlots; i++)
            {
                // Each pass makes its own copy: a for loop shares one i, so a closure over i would
                // see its final value, 5, on every button.
                int index = i;
                var button = Button(name + i, parent, null, () => clicked(index));
                var slot = slots[i] = button.gameObject.AddComponent<LoadGameElement>();
                // Each label is created, stored on the slot and registered for localization in one
                // expression.
                slot.playingTimeLocalizedText = Assets.Loc("LoadGame", "PlayingTime", "Playing time: ", slot.playTime = Label("PlayTime", button.transform));
                slot.emptyLabelText = Assets.Loc("LoadGame", "EmptySlot", "Empty slot", slot.emptyLabel = Label("Empty", button.transform));
                // Only save slots get a Delete button, and its click passes the slot's index.
                if (delete != null)
                    slot.clearSaveButton = Localized(Button("Delete", button.transform, "Delete", () => delete(index))).gameObject;
                Fill(slots[i], 1);
            }
            return slots;
        }
    }
}
