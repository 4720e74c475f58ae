/*
 * Turns presses from the input asset's Keybindings map into calls on the game's time, map,
 * construction, overlay, camera and UI controllers. Start takes the input wrapper from inputSO and
 * registers this object as the map's callback receiver, and OnDestroy unregisters it. The simple
 * callbacks pass a keyBindingAction to makeActionFrom, which picks the controller call. The
 * overlay callbacks go straight to overlayController, and the OnRec_ callbacks act only while the
 * recording-only setting is on. Most callbacks act only in the started phase and only while
 * checkKeybindInGameplay allows it. getBindingString builds the readable key text used in UI
 * hints.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using ZalvaTor.HellArchitect.Map;
using ZalvaTor.HellArchitect.Map.Overlays;
using ZalvaTor.HellArchitect.ResearchModule;

public class KeyBindingController : BaseObject, HellArchitect.IKeybindingsActions
{
	/// <summary>
	/// Identifiers passed from the callbacks to makeActionFrom. Both action_Build and
	/// action_Build_Basic lead to building category 1.
	/// </summary>
	public enum keyBindingAction
	{
		gameSpeed_Pause,
		gameSpeed_Play,
		gameSpeed_PlayForward,
		gameSpeed_playFastForward,
		gameSpeed_switchPlay,
		action_Select,
		action_Dig,
		action_Build,
		action_Deconstruct,
		action_Cancel,
		action_Build_Tortures,
		action_Build_Basic,
		action_Build_Food,
		action_Build_Refinement,
		action_Build_Drink,
		action_Build_Rest,
		action_Build_Research,
		action_Build_Decor
	}

	/// <summary>
	/// makeActionFrom reads this list by position: 1 for dig, 2 for construct, 3 for deconstruct
	/// and 4 for cancel. It needs at least five entries in that order, or those keys throw an index
	/// exception.
	/// </summary>
	public List<MapActionType> mapActionTypes = new List<MapActionType>();

	public List<KeyBind> keyBindings = new List<KeyBind>();

	[SerializeField]
	private GameTimerControler timeController;

	[SerializeField]
	private MapInteractionController mapInteractionController;

	[SerializeField]
	private ConstructionsController constructionsController;

	public List<int> blockedSlots = new List<int>();

	[SerializeField]
	private MapTaskPriorityController priorityController;

	[SerializeField]
	private OverlayController overlayController;

	[SerializeField]
	private SimListPanel simListPanel;

	[SerializeField]
	private ResearchTechManager researchManager;

	public GameObject pausePanel;

	public GameObject PriorityOverlay;

	public List<Toggle> overlaysActiveBlockGroup = new List<Toggle>();

	public AudioSource source;

	public InputSystem inputSO;

	public UIPreset presetManager;

	/// <summary>
	/// Taken from inputSO in Start. OnDestroy uses the same instance to clear the callbacks.
	/// </summary>
	private HellArchitect inputSystem;

	[SerializeField]
	private ResourcesInfoUI resourceInfoUI;

	[SerializeField]
	private NotificationViewer _notificationViewer;

	/// <summary>
	/// The Vector2 literal becomes a Vector3 with z set to 0. It is the camera target for
	/// OnRec_BlockUnblockCamAndMoveToSavedPos until OnRec_SaveCamPosition stores a real position.
	/// </summary>
	private Vector3 lastCachedPosition = new Vector2(50f, 50f);

	/// <summary>
	/// Orthographic size restored together with lastCachedPosition.
	/// </summary>
	private float lastCachedZoom = 4f;

	[Header("On Center Gate Pressed")]
	[SerializeField]
	private ScenarioAction onHomePressed;

	[SerializeField]
	private GameObject simListVisualParent;

	/// <summary>
	/// getBindingString puts a space after each lowercase occurrence of these words, so that key
	/// names read as separate words.
	/// </summary>
	private static readonly string[] _wordsToSplit = new[] {"LEFT", "RIGHT", "UP", "DOWN", "NUMPAD", "CAPS"};

	protected override void Awake()
	{
		base.Awake();
		// Replaces any source set in the inspector with the AudioSource on this GameObject, or
		// with null if it has none.
		source = GetComponent<AudioSource>();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Removing this object as receiver stops the input map from calling into a destroyed
		// component.
		inputSystem.Keybindings.SetCallbacks(null);
	}

	private void Start()
	{
		inputSystem = inputSO.Input;
		// Until this runs, none of the On... methods below is called.
		inputSystem.Keybindings.SetCallbacks(this);
	}

	private void overrideBindings()
	{
		foreach (KeyBind keyBinding in keyBindings)
		{
		}
	}

	private void makeActionFrom(keyBindingAction action)
	{
		// Every enum value has a case. The build categories all go through
		// handleBuildCategoryKeyBind, for example action_Build_Research becomes category 9 and
		// action_Build_Decor becomes category 10.
		switch (action)
		{
		case keyBindingAction.gameSpeed_Pause:
			timeController.onPauseEnabled();
			break;
		case keyBindingAction.gameSpeed_Play:
			timeController.onPlayPressed();
			break;
		case keyBindingAction.gameSpeed_PlayForward:
			timeController.onForwardPressed();
			break;
		case keyBindingAction.gameSpeed_playFastForward:
			timeController.onFastForwardPressed();
			break;
		case keyBindingAction.gameSpeed_switchPlay:
			handlePlaySwitch();
			break;
		case keyBindingAction.action_Select:
			mapInteractionController.setDefaultAction();
			break;
		case keyBindingAction.action_Dig:
			mapInteractionController.onTryToDigAction(mapActionTypes[1]);
			break;
		case keyBindingAction.action_Deconstruct:
			mapInteractionController.onTryDeconstruct(mapActionTypes[3]);
			break;
		case keyBindingAction.action_Cancel:
			mapInteractionController.onTryCancelAction(mapActionTypes[4]);
			break;
		case keyBindingAction.action_Build_Tortures:
			handleBuildCategoryKeyBind(2);
			break;
		case keyBindingAction.action_Build_Basic:
			handleBuildCategoryKeyBind(1);
			break;
		case keyBindingAction.action_Build_Food:
			handleBuildCategoryKeyBind(3);
			break;
		case keyBindingAction.action_Build_Refinement:
			handleBuildCategoryKeyBind(4);
			break;
		case keyBindingAction.action_Build_Drink:
			handleBuildCategoryKeyBind(5);
			break;
		case keyBindingAction.action_Build_Rest:
			handleBuildCategoryKeyBind(6);
			break;
		case keyBindingAction.action_Build_Research:
			handleBuildCategoryKeyBind(9);
			break;
		case keyBindingAction.action_Build:
			handleBuildCategoryKeyBind(1);
			break;
		case keyBindingAction.action_Build_Decor:
			handleBuildCategoryKeyBind(10);
			break;
		}
	}

	/// <summary>
	/// Calls onTryConstruct every time with the construct entry, mapActionTypes[2], and then
	/// changes the category. This order puts the map into construction mode before the category
	/// panel changes.
	/// </summary>
	public void handleBuildCategoryKeyBind(int index)
	{
		mapInteractionController.onTryConstruct(mapActionTypes[2]);
		constructionsController.changeBuildingCategory(index);
	}

	/// <summary>
	/// Like handleBuildCategoryKeyBind, but it enters construction mode only when the current map
	/// action type is not already the construct type. It returns whatever
	/// changeBuildingCategoryWithBool reports for the index.
	/// </summary>
	public bool handleBuildCategoryKeyBindWithBool(int index)
	{
		if (mapActionTypes[2] != mapInteractionController.currentMapAction.type)
		{
			mapInteractionController.onTryConstruct(mapActionTypes[2]);
		}
		return constructionsController.changeBuildingCategoryWithBool(index);
	}

	/// <summary>
	/// A paused game calls onPauseDisabled and any other state calls onPauseEnabled. What each of
	/// those does to the speed is decided by timeController.
	/// </summary>
	private void handlePlaySwitch()
	{
		if (timeController.gameSystem.gameState == GameSystem.GameState.PAUSE)
		{
			timeController.onPauseDisabled();
		}
		else
		{
			timeController.onPauseEnabled();
		}
	}

	/// <summary>
	/// Returns false only when a pausePanel is assigned and active. With no pausePanel assigned,
	/// keybinds are always allowed.
	/// </summary>
	private bool checkKeybindInGameplay()
	{
		if (pausePanel != null && pausePanel.activeSelf)
		{
			return false;
		}
		return true;
	}

	public void OnKeyBind_Select(InputAction.CallbackContext context)
	{
		// Checking started runs the action once per press instead of again in the performed and
		// canceled phases.
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Select);
		}
	}

	public void OnKeyBind_Dig(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Dig);
		}
	}

	public void OnKeyBind_Build(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Build);
		}
	}

	public void OnKeyBind_Deconstruct(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Deconstruct);
		}
	}

	public void OnKeyBind_Cancel(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Cancel);
		}
	}

	public void OnKeyBind_Build_Tortures(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Build_Tortures);
		}
	}

	public void OnKeyBind_Build_Basic(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Build_Basic);
		}
	}

	public void OnKeyBind_Build_Food(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Build_Food);
		}
	}

	public void OnKeyBind_Build_Refinement(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Build_Refinement);
		}
	}

	public void OnKeyBind_Build_Drink(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Build_Drink);
		}
	}

	public void OnKeyBind_Build_Rest(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Build_Rest);
		}
	}

	public void OnKeyBind_Build_Research(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Build_Research);
		}
	}

	public void OnKeyBind_Build_Decor(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.action_Build_Decor);
		}
	}

	public void OnKeyBind_Time_Switch(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.gameSpeed_switchPlay);
		}
	}

	public void OnKeyBind_GameSpeed_Pause(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.gameSpeed_Pause);
		}
	}

	public void OnKeyBind_GameSpeed_Play(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.gameSpeed_Play);
		}
	}

	public void OnKeyBind_GameSpeed_Forward(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.gameSpeed_PlayForward);
		}
	}

	public void OnKeyBind_GameSpeed_FastForward(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			makeActionFrom(keyBindingAction.gameSpeed_playFastForward);
		}
	}

	public void OnSwitchPrioritiesVisibility(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			overlayController.onOverlayKeyBind(Overlay.MapType.Priority);
		}
	}

	public void OnShowHideLights(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			overlayController.onOverlayKeyBind(Overlay.MapType.Light);
		}
	}

	public void OnShowHideDecorations(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			overlayController.onOverlayKeyBind(Overlay.MapType.Decoration);
		}
	}

	public void OnHideMapOverlays(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			overlayController.onHideOverlays();
		}
	}

	public void OnOpenSimList(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			// Toggles the sim list panel and the SimList overlay in the same press, so the two
			// switch together.
			simListPanel.showHideList();
			overlayController.onOverlayKeyBind(Overlay.MapType.SimList);
		}
	}

	/// <summary>
	/// Example: if getBindingString returns "space", the text gets " (space)" appended.
	/// </summary>
	internal static void appendKeybindHint(ObjectLocalizedText text, InputAction action)
	{
		text.appendAfterText = " (" + getBindingString(action) + ")";
	}

	/// <summary>
	/// Builds one readable string from every binding of the action, taking them from the last index
	/// down to index 0.
	/// </summary>
	public static string getBindingString(InputAction action)
	{
		string text = "";
		for (int i = action.bindings.Count - 1; i >= 0; i--)
		{
			string path = action.bindings[i].path;
			// A rebinding stores the new path in overridePath, so the player's chosen key is shown
			// instead of the default.
			if (action.bindings[i].overridePath != null)
			{
				path = action.bindings[i].overridePath;
			}
			// Keeps what follows the first '/', so "<Keyboard>/space" gives "space". With no
			// slash, IndexOf returns -1, nameStart becomes 0 and the whole path is kept.
			int nameStart = path.IndexOf("/") + 1;
			text += path[nameStart..];
			// A '+' is placed only after entries at index 2 and above. Example with bindings 1
			// "<Keyboard>/leftShift" and 2 "<Keyboard>/s": i=2 gives "s+", i=1 gives
			// "s+leftShift", and index 0 is added with no separator.
			if (i > 1)
			{
				text += "+";
			}
		}

		// The match test is case-insensitive, but Replace only changes lowercase text. Example:
		// "leftArrow" contains LEFT, and "left" becomes "left ", which gives "left Arrow". An
		// all-uppercase "LEFT" would pass the test and stay unchanged.
		foreach (string value in _wordsToSplit)
		{
			if (text.ToUpper().Contains(value))
			{
				text = text.Replace(value.ToLower(), (value + " ").ToLower());
			}
		}

		return text;
	}

	public void OnShowHideLegendsOverlay(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			overlayController.onOverlayKeyBind(Overlay.MapType.Legends);
		}
	}

	public void OnToggleResearch(InputAction.CallbackContext context)
	{
		// Besides the usual checks, the research overlay needs the global container to exist and
		// at least one research construction on the map.
		if (context.started && checkKeybindInGameplay() && GlobalDataContainer.It != null && GlobalDataContainer.It.constrMgr.IsAnyResearchOnMap())
		{
			overlayController.onOverlayKeyBind(Overlay.MapType.Research);
		}
	}

	public void OnCenterOnGate(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			onHomePressed.OnEnter(false);
		}
	}

	public void OnRec_SwitchUIVisibility(InputAction.CallbackContext context)
	{
		// Returns early unless the recording-only option is on, the phase is started,
		// presetManager is assigned and gameplay is active. Otherwise it flips the UI between
		// hidden and shown according to presetManager.uiHidden.
		if (!GlobalDataContainer.It.mainSettings.RecordOnlyOptionsOn || !context.started || presetManager == null || !checkKeybindInGameplay())
		{
			return;
		}
		if (presetManager.uiHidden)
		{
			presetManager.showUI();
		}
		else
		{
			presetManager.hideUI();
		}
	}

	public void OnRec_ChangeSimActionSpeeds(InputAction.CallbackContext context)
	{
		if (!GlobalDataContainer.It.mainSettings.RecordOnlyOptionsOn || !context.started || !checkKeybindInGameplay())
		{
			return;
		}
		Debug.Log("Pach");
		foreach (Character character in GlobalDataContainer.It.charsMgr.characters)
		{
			// Works as a toggle decided by the constructing value alone. Below 2000, all three
			// work rates are set to 3000. Otherwise they are reset from charParams. Example: a
			// base of 500 becomes 3000 on the first press and returns to 500 on the next. A
			// character whose base constructing value is 2000 or more always takes the reset
			// branch.
			if (character.characterValuesSpeed.WorkPointsPerTick_Constructing < 2000)
			{
				character.characterValuesSpeed.SetConstructingPoints(3000);
				character.characterValuesSpeed.SetDeconstructingPoints(3000);
				character.characterValuesSpeed.SetDiggingPoints(3000);
			}
			else
			{
				character.characterValuesSpeed.SetConstructingPoints(character.charParams.workPointsPerTick_Constructing);
				character.characterValuesSpeed.SetDeconstructingPoints(character.charParams.workPointsPerTick_Deconstructing);
				character.characterValuesSpeed.SetDiggingPoints(character.charParams.workPointsPerTick_Digging);
			}
		}
	}

	public void OnRec_SpawnNewSim(InputAction.CallbackContext context)
	{
		Debug.Log("S");
		// The log line runs on every callback phase, before the checks. A sim is spawned only when
		// the checks pass.
		if (GlobalDataContainer.It.mainSettings.RecordOnlyOptionsOn && context.started && !(presetManager == null) && checkKeybindInGameplay())
		{
			GlobalDataContainer.It.charsInstancer.SpawnSim();
		}
	}

	public void OnRec_SaveCamPosition(InputAction.CallbackContext context)
	{
		if (GlobalDataContainer.It.mainSettings.RecordOnlyOptionsOn && context.started && !(presetManager == null) && checkKeybindInGameplay())
		{
			// Stores the camera's current position and orthographic size for
			// OnRec_BlockUnblockCamAndMoveToSavedPos.
			lastCachedPosition = GlobalDataContainer.It.camsMgr.baseCamera.usedCamera.transform.position;
			lastCachedZoom = GlobalDataContainer.It.camsMgr.baseCamera.usedCamera.orthographicSize;
		}
	}

	public void OnRec_BlockUnblockCamAndMoveToSavedPos(InputAction.CallbackContext context)
	{
		if (GlobalDataContainer.It.mainSettings.RecordOnlyOptionsOn && context.started && !(presetManager == null) && checkKeybindInGameplay())
		{
			// Only an unlocked camera is moved. It goes to the saved position and its zoom target
			// becomes the saved size, and then it is locked. Pressing again while locked only
			// unlocks it.
			if (!GlobalDataContainer.It.camsMgr.baseCamera.isCameraPositionLocked)
			{
				GlobalDataContainer.It.camsMgr.baseCamera.moveCameraTo(lastCachedPosition);
				GlobalDataContainer.It.camsMgr.baseCamera.currentCameraOrthoTarget = lastCachedZoom;
			}
			GlobalDataContainer.It.camsMgr.baseCamera.isCameraPositionLocked = !GlobalDataContainer.It.camsMgr.baseCamera.isCameraPositionLocked;
			// zoomOn is inverted in the same press as the lock, so the two stay opposite to each
			// other only if they start that way.
			GlobalDataContainer.It.camsMgr.baseCamera.settingsCamera.zoomOn = !GlobalDataContainer.It.camsMgr.baseCamera.settingsCamera.zoomOn;
		}
	}

	public void OnOnShowHideDevils(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			overlayController.onOverlayKeyBind(Overlay.MapType.Devils);
		}
	}

	public void OnShowNotificationPanel(InputAction.CallbackContext context)
	{
		if (!context.started || !checkKeybindInGameplay())
		{
			return;
		}

		// Unity's bool check on an Object is also false for a destroyed reference. In either case
		// the viewer is found again in the scene before the panel is toggled.
		if (!_notificationViewer)
		{
			_notificationViewer = FindObjectOfType<NotificationViewer>();
		}
		_notificationViewer.ToggleNotificationsPanel();
	}

	public void OnExpandAllResourcesHotkeyPressed(InputAction.CallbackContext context)
	{
		if (context.started && checkKeybindInGameplay())
		{
			resourceInfoUI.expandAllResourcesHotkeyPressed();
		}
	}
}
