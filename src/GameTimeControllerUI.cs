/*
 * Drives the HUD buttons for game speed. setState lights exactly one of the play, pause, forward
 * and fast-forward buttons to match the timer state. A hover panel shows each button's current key
 * binding in parentheses. Start hides that panel and fills the binding labels once.
 */
using UnityEngine;
using static HellArchitect;
using TMPro;

public class GameTimeControllerUI : MonoBehaviour {
	[Header ("UI controllers")]
	public ButtonState playStateButton;
	public ButtonState pauseStateButton;
	public ButtonState forwardStateButton;
	public ButtonState fastForwardStateButton;

	[SerializeField]
	private GameObject bindInfoParent;
	[SerializeField]
	private TextMeshProUGUI pauseBindInfo;
	[SerializeField]
	private TextMeshProUGUI playBindInfo;
	[SerializeField]
	private TextMeshProUGUI forwardBindInfo;
	[SerializeField]
	private TextMeshProUGUI fastForwardBindInfo;

	/// <summary>
	/// Each label is optional and skipped if unassigned. The labels are built only when Start calls
	/// this, so bindings changed later do not appear until the component starts again.
	/// </summary>
	private void updateHoverKeyBindings () {
		KeybindingsActions keybindings = GlobalDataContainer.It.inputSystem.Input.Keybindings;

		if (pauseBindInfo) {
			// The pause label shows the time-switch binding, not a dedicated pause binding.
			pauseBindInfo.text = "(" + KeyBindingController.getBindingString (keybindings.KeyBind_Time_Switch) + ")";
		}
		if (playBindInfo) {
			playBindInfo.text = "(" + KeyBindingController.getBindingString (keybindings.KeyBind_GameSpeed_Play) + ")";
		}
		if (forwardBindInfo) {
			forwardBindInfo.text = "(" + KeyBindingController.getBindingString (keybindings.KeyBind_GameSpeed_Forward) + ")";
		}
		if (fastForwardBindInfo) {
			fastForwardBindInfo.text = "(" + KeyBindingController.getBindingString (keybindings.KeyBind_GameSpeed_FastForward) + ")";
		}
	}

	void Start () {
		onBindHoverEnd ();
		updateHoverKeyBindings ();
	}

	public void onBindHover() {
		if (bindInfoParent)
        {
			bindInfoParent.SetActive(true);
		}
	}

	public void onBindHoverEnd() {
		if(bindInfoParent)
        {
			bindInfoParent.SetActive(false);
		}
	}

	/// <summary>
	/// Every button is first reset to off so that a previously active button never stays lit. A
	/// state outside the four listed leaves all four buttons off.
	/// </summary>
	public void setState(GameTimerControler.GameTimerState newState) {
		playStateButton.setOffSprite ();
		pauseStateButton.setOffSprite ();
		forwardStateButton.setOffSprite ();
		fastForwardStateButton.setOffSprite ();

		if (newState == GameTimerControler.GameTimerState.PLAY) {
			playStateButton.setOnSprite ();
		} else if (newState == GameTimerControler.GameTimerState.PAUSE) {
			pauseStateButton.setOnSprite ();
		} else if (newState == GameTimerControler.GameTimerState.FORWARD) {
			forwardStateButton.setOnSprite ();
		} else if (newState == GameTimerControler.GameTimerState.FASTFORWARD) {
			fastForwardStateButton.setOnSprite ();
		}
	}
}
