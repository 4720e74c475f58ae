using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>The settings' hold on the HUD: its UI scale, and the time panel's buttons.</summary>
    public static partial class GameScene
    {
        /// <summary>
        /// The HUD's UIPreset: its elements are the HUD's roots (the action bar and the HUD's panels), which the settings'
        /// UI scale slider and the hide-UI key scale. The key bindings and the pause menu's settings panel hold it.
        /// </summary>
        static void BuildUiScale()
        {
            var preset = Add<UIPreset>("UIPreset", canvas);
            var roots = new List<Transform> { canvas.Find("ActionPanel") };
            for (int i = 0; i < hud.childCount; i++)
                roots.Add(hud.GetChild(i));
            foreach (var root in roots)
                preset.presetElements.Add(root.gameObject.AddComponent<UIPresetElement>());
            keyBindings.presetManager = preset;
            pausePanel.GetComponentInChildren<GameSettingsPanel>(true).uiScaleManager = preset;
        }

        /// <summary>
        /// The time panel's buttons ("playStateButton", "pauseStateButton", "forwardStateButton", "fastForwardStateButton")
        /// set the game's speed; hovering one shows the keys, whose hints lie under the panel's bindInfoParent.
        /// </summary>
        static void BindTimePanel(GameTimeControllerUI panel)
        {
            var timer = gdc.timeController;
            var hints = ((GameObject)Get(panel, "bindInfoParent")).transform;
            foreach (var hint in new[] { "pauseBindInfo", "playBindInfo", "forwardBindInfo", "fastForwardBindInfo" })
                ((Component)Get(panel, hint)).transform.SetParent(hints, false);
            foreach (var (state, click) in new (ButtonState, UnityEngine.Events.UnityAction)[]
            {
                (panel.playStateButton, timer.onPlayPressed), (panel.pauseStateButton, timer.onPauseEnabled),
                (panel.forwardStateButton, timer.onForwardPressed), (panel.fastForwardStateButton, timer.onFastForwardPressed),
            })
            {
                var button = state.gameObject.AddComponent<Button>();
                button.targetGraphic = button.image = state.image;
                button.onClick.AddListener(click);
                On(button, EventTriggerType.PointerEnter, panel.onBindHover);
                On(button, EventTriggerType.PointerExit, panel.onBindHoverEnd);
            }
        }
    }
}
