/*
 * Runs one worker slot of a construction panel. It shows the character using the slot, an icon for
 * what they are doing, and a button that adds or cancels. Initialize stores the ConstructionObject
 * and a slot index, and Slot looks the slot up again on every read. Each frame, Update works out
 * the action icon in updateCharacter, redraws the photo, name and fading in setCharactersSlot2,
 * and sets the button's sprite and visibility. ButtonClickHandler releases the slot and may
 * re-enable the building. PhotoClickHandler opens, switches or closes the shared character info
 * panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.UI
{
    public class ConstructionPanelSinner : MonoBehaviour {
        /// <summary>
        /// Each read asks the construction for the slot again, so a state read after ReleaseSlot
        /// sees the new state.
        /// </summary>
        private ConstructionObject.CharUsingConstruct Slot { get { return _Construction.GetSlot(_SlotIndex); } }
        [SerializeField] private ConstructionPanel _ConstructionPanel;
        [SerializeField] private Button _AddButton;
        [SerializeField] private Image _ActionImage;
        [SerializeField] private Image _PhotoImage;
        [SerializeField] private AvatarCensorController _CensorController;
        [SerializeField] private Sprite _SimDefaultImage;
        [SerializeField] private Sprite[] _ActionSpritesData;
        [SerializeField] private TextMeshProUGUI _Label;

        public Button AddButton { get { return _AddButton; } }
        public Image ActionImage { get { return _ActionImage; } }
        public Image PhotoImage { get { return _PhotoImage; } }
        public AvatarCensorController CensorController { get { return _CensorController; } }
        public Sprite SimDefaultImage { get { return _SimDefaultImage; } }
        public Sprite[] ActionSpritesData { get { return _ActionSpritesData; } }
        public TextMeshProUGUI Label { get { return _Label; } }

        [SerializeField] private ConstructionPanelUniversalData data;

        private ConstructionObject _Construction;
        private int _SlotIndex;

        public void Initialize(ConstructionObject construction, int slotIndex) {
            _Construction = construction;

            _SlotIndex = slotIndex;
            updateCharacter(_Construction, _Construction.construct);
        }

        /// <summary>
        /// The add button shows the Add sprite only for an empty slot and Cancel otherwise. It is
        /// visible only while the building's status is WORKING.
        /// </summary>
        void Update() {
            if (this.gameObject.activeInHierarchy && Slot != null) {
                updateCharacter(_Construction, _Construction.construct);

                bool isEmptySlot = Slot.slotState == ConstructionObject.CharUsingConstruct.State.Empty;
                _AddButton.image.sprite = isEmptySlot ? data._Add : data._Cancel;

                bool isWorking = Slot.construction.status == ConstructionObject.ConstructionStatus.WORKING;
                _AddButton.gameObject.SetActive(isWorking);
            }
        }

        /// <summary>
        /// Releases the slot, re-enables a disabled building if the slot is still occupied
        /// afterwards, and closes the character panel if it showed the character who was just
        /// removed.
        /// </summary>
        public void ButtonClickHandler() {
            SelectedInfoPanel_Character charPanel = GlobalDataContainer.It.selectionPanelsCtrl.characterPanel;

            // Captured before ReleaseSlot, because the release can change the slot's controller.
            bool wasCharacterSelected = Slot.controller != null && Slot.controller.character == charPanel.character;

            Slot.ReleaseSlot(true);

            // Reads the slot state after the release, so this branch runs only when the slot did
            // not become empty.
            if (Slot.slotState != ConstructionObject.CharUsingConstruct.State.Empty && Slot.construction.IsDisabled) {
                Slot.construction.SetDisabled(false);
                _ConstructionPanel.UpdateWorking();
            }

            // Hides the panel only if it showed this slot's character and the slot is now empty or
            // waiting for a free character.
            if (charPanel.gameObject.activeInHierarchy) {
                ConstructionObject.CharUsingConstruct.State curState = Slot.slotState;
                if ((curState == ConstructionObject.CharUsingConstruct.State.Empty || curState == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter) && wasCharacterSelected)
                    charPanel.hidePanel();
            }
        }

        /// <summary>
        /// Clicking the photo of an empty or waiting slot acts like the button. For an occupied
        /// slot it toggles the character panel.
        /// </summary>
        public void PhotoClickHandler() {
            ConstructionObject.CharUsingConstruct.State curState = Slot.slotState;
            if (curState == ConstructionObject.CharUsingConstruct.State.Empty || curState == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter) {
                ButtonClickHandler();
                return;
            }

            if (Slot.controller != null) {
                SelectedInfoPanel_Character charPanel = GlobalDataContainer.It.selectionPanelsCtrl.characterPanel;

                // If the panel is open, clicking the character it already shows closes it, and
                // clicking a different character switches its data without reopening it.
                if (charPanel.gameObject.activeInHierarchy) {
                    if (charPanel.character == Slot.controller.character) {
                        charPanel.hidePanel();
                    } else {
                        charPanel.paramsChar = Slot.controller.character.charParams;
                        charPanel.character = Slot.controller.character;
                        charPanel.setCharData();
                    }
                } else {
                    charPanel.paramsChar = Slot.controller.character.charParams;
                    charPanel.character = Slot.controller.character;
                    charPanel.setCharData();
                    charPanel.showPanel(true);
                }
            }
        }

        /// <summary>
        /// Chooses the action icon for the slot. Only Break, WaitingForResources and
        /// WaitingForComingCharacter can give an icon; Working passes the outer check but ends up
        /// with none. The icon comes from the controller's current command.
        /// </summary>
        public void updateCharacter(ConstructionObject obj, BaseConstruction buildingData) {
            Sprite actionSprite = null;
            if (Slot != null && Slot.controller != null && (Slot.slotState == ConstructionObject.CharUsingConstruct.State.Working || Slot.slotState == ConstructionObject.CharUsingConstruct.State.Break || Slot.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter || Slot.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForResources)) {
                if (Slot.slotState == ConstructionObject.CharUsingConstruct.State.Break || Slot.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForResources || Slot.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter) {
                    PriorityCommand curCmd = Slot.controller.getCurrentCommand();

                    // BUILD and DECONSTRUCT use icon index 4, and DIG uses index 5; each is used
                    // only if the sprite array is long enough.
                    if(curCmd != null && (curCmd.getCommandType() == CommandType.BUILD || curCmd.getCommandType() == CommandType.DECONSTRUCT)) {
                        if (_ActionSpritesData.Length >= 5) {
                            actionSprite = _ActionSpritesData[4];
                        }
                    } else if(curCmd != null && curCmd.getCommandType() == CommandType.DIG) {
                        if (_ActionSpritesData.Length >= 6) {
                            actionSprite = _ActionSpritesData[5];
                        }
                    } else if (curCmd != null && curCmd.getCommandType() == CommandType.USE) {
                        // A USE command is expected to be a group whose second entry is a
                        // Command_UsingConstruction; the explicit casts throw InvalidCastException
                        // otherwise.
                        Command_UsingConstruction theCmd = (Command_UsingConstruction)((GroupPriorityCommand)curCmd).commandsList[1];
                        ConstructionProduct product = theCmd.construction.construct.productManagement;
                        if(theCmd.construction.construct.role == BaseConstruction.BuildingRole.PROVIDE) {
                            EffectOnCharAction[] effects = product.provideType.effect;
                            // Scans the effects in order and stops at the first positive
                            // evacuation, hunger, thirst or tiredness effect, which give icon
                            // indexes 0 to 3. For example, a negative hunger effect followed by a
                            // positive thirst effect gives index 2. A null entry clears the icon
                            // and the scan continues.
                            for (int i = 0; i < effects.Length; i++ ) {
                                if (effects[i] != null) {
                                    if (effects[i].type.needType == CharacterNeedType.EVACUATION && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[0];
                                        break;
                                    } else if (effects[i].type.needType == CharacterNeedType.HUNGER && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[1];
                                        break;
                                    } else if (effects[i].type.needType == CharacterNeedType.THIRST && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[2];
                                        break;
                                    } else if (effects[i].type.needType == CharacterNeedType.TIREDNESS && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[3];
                                        break;
                                    }
                                } else {
                                    actionSprite = null;
                                }
                            }

                        } else if (theCmd.construction.construct.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE) {
                            // Same scan as the provide case, over the production-provide effects.
                            EffectOnCharAction[] effects = product.productionProvideType.effects;
                            for (int i = 0; i < effects.Length; i++) {
                                if (effects[i] != null) {
                                    if (effects[i].type.needType == CharacterNeedType.EVACUATION && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[0];
                                        break;
                                    } else if (effects[i].type.needType == CharacterNeedType.HUNGER && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[1];
                                        break;
                                    } else if (effects[i].type.needType == CharacterNeedType.THIRST && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[2];
                                        break;
                                    } else if (effects[i].type.needType == CharacterNeedType.TIREDNESS && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[3];
                                        break;
                                    }
                                } else {
                                    actionSprite = null;
                                }
                            }
                        } else if (theCmd.construction.construct.role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE) {
                            // Same scan again, over the manufacture-provide effects.
                            EffectOnCharAction[] effects = product.manufactureProvideType.effects;
                            for (int i = 0; i < effects.Length; i++) {
                                if (effects[i] != null) {
                                    if (effects[i].type.needType == CharacterNeedType.EVACUATION && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[0];
                                        break;
                                    } else if (effects[i].type.needType == CharacterNeedType.HUNGER && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[1];
                                        break;
                                    } else if (effects[i].type.needType == CharacterNeedType.THIRST && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[2];
                                        break;
                                    } else if (effects[i].type.needType == CharacterNeedType.TIREDNESS && effects[i].type.positOrNeg == PositNegat.POSITIVE) {
                                        actionSprite = _ActionSpritesData[3];
                                        break;
                                    }
                                } else {
                                    actionSprite = null;
                                }
                            }
                        } else {
                            actionSprite = null;
                        }
                    } else {
                        actionSprite = null;
                    }
                } else {
                    actionSprite = null;
                }
            } else {
                actionSprite = null;
            }

            // Hands the icon to the drawing step; a null icon hides the action image.
            setCharactersSlot2(actionSprite);
        }
        /// <summary>
        /// Blink timer. It grows by four times the frame time, so its whole part changes every
        /// quarter second.
        /// </summary>
        private float _BlinkDT = 0;

        public void setCharactersSlot2(Sprite actionSprite) {
            // After 0.3 seconds the timer is 1.2, which truncates to 1, an odd value that shows
            // red.
            _BlinkDT += Time.deltaTime * 4;
            // The defaults are restored first, and each branch below then sets the photo colour
            // again.
            resetSlot();

            // A missing slot or controller is drawn as Empty even if the slot reports another
            // state.
            ConstructionObject.CharUsingConstruct.State state = (Slot == null || Slot.controller == null) ? ConstructionObject.CharUsingConstruct.State.Empty : Slot.slotState;
            if (state == ConstructionObject.CharUsingConstruct.State.Empty || state == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter) {
                _ActionImage.enabled = false;
                _PhotoImage.sprite = _SimDefaultImage;
                _Label.text = "";
                // Only a slot waiting for a free character blinks, alternating white and red with
                // the timer; an empty slot stays white.
                _PhotoImage.color = Slot != null && Slot.slotState == ConstructionObject.CharUsingConstruct.State.WaitingForFreeCharacter ? (((int)_BlinkDT % 2) == 0 ? Color.white : Color.red) : Color.white;
                return;
            } else {
                CharacterParameters charParams = Slot.controller.character.charParams;

                _PhotoImage.color = Color.white;
                _Label.text = charParams.GetSimName();

                // Applies the character's censor before the photo sprite is set.
                _CensorController.controllCensor(charParams);

                _PhotoImage.sprite = charParams.charFigure;
                _ActionImage.sprite = actionSprite;
                _ActionImage.enabled = actionSprite != null;
                // For a break or a wait, the photo and both censor overlays are drawn at 40%
                // alpha; otherwise they are fully opaque.
                if (state == ConstructionObject.CharUsingConstruct.State.Break || state == ConstructionObject.CharUsingConstruct.State.WaitingForResources || state == ConstructionObject.CharUsingConstruct.State.WaitingForComingCharacter) {
                    _PhotoImage.color = new Color(1, 1, 1, 0.4f);
                    _CensorController.upCensoredSlot.color = new Color(1, 1, 1, 0.4f);
                    _CensorController.bottomCensoredSlot.color = new Color(1, 1, 1, 0.4f);
                } else {
                    _PhotoImage.color = new Color(1, 1, 1, 1);
                    _CensorController.upCensoredSlot.color = new Color(1, 1, 1, 1);
                    _CensorController.bottomCensoredSlot.color = new Color(1, 1, 1, 1);
                }
            }
        }


        /// <summary>
        /// Sets the default slot and text colours from the shared panel data.
        /// </summary>
        private void resetSlot() {
            _PhotoImage.color = data._SimSlotDefaultColor;
            _Label.color = data._SimTextColor;
            // A null argument is passed here as the reset state for the censor.
            _CensorController.controllCensor(null);
        }
    }
}
