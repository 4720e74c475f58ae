/*
 * Builds two InputActionMaps in code: a UI map with one pass-through scroll action, and a
 * Keybindings map with one Button action per row of the keybindings table, each on its default
 * keyboard path. The UIActions and KeybindingsActions structs are made fresh on every property
 * read and hold only a reference back to this instance, so all state lives in the outer object.
 * SetCallbacks walks the same table by index and finds each action by name. It keeps the delegate
 * it attached in m_KeybindingsHandlers at that index, so a later call can detach it. Actions fire
 * only between Enable and Disable, which switch both maps together.
 */
using System;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, in the shape Unity's Input System generates from the actions asset: a
/// UI map and a Keybindings map with one button action per hotkey, each bound to its default key.
/// The maps are built here in code.
/// </summary>
public class HellArchitect
{
    /// <summary>
    /// The Keybindings actions in order, each with its default key and the IKeybindingsActions
    /// callback that receives it.
    /// </summary>
    private static readonly (string name, string binding, Action<IKeybindingsActions, InputAction.CallbackContext> callback)[] keybindings =
    {
        ("KeyBind_Select", "<Keyboard>/s", (c, x) => c.OnKeyBind_Select(x)),
        ("KeyBind_Dig", "<Keyboard>/d", (c, x) => c.OnKeyBind_Dig(x)),
        ("KeyBind_Build", "<Keyboard>/b", (c, x) => c.OnKeyBind_Build(x)),
        ("KeyBind_Deconstruct", "<Keyboard>/x", (c, x) => c.OnKeyBind_Deconstruct(x)),
        ("KeyBind_Cancel", "<Keyboard>/c", (c, x) => c.OnKeyBind_Cancel(x)),
        ("KeyBind_Build_Basic", "<Keyboard>/f1", (c, x) => c.OnKeyBind_Build_Basic(x)),
        ("KeyBind_Build_Tortures", "<Keyboard>/f2", (c, x) => c.OnKeyBind_Build_Tortures(x)),
        ("KeyBind_Build_Food", "<Keyboard>/f3", (c, x) => c.OnKeyBind_Build_Food(x)),
        ("KeyBind_Build_Refinement", "<Keyboard>/f4", (c, x) => c.OnKeyBind_Build_Refinement(x)),
        ("KeyBind_Build_Drink", "<Keyboard>/f5", (c, x) => c.OnKeyBind_Build_Drink(x)),
        ("KeyBind_Build_Rest", "<Keyboard>/f6", (c, x) => c.OnKeyBind_Build_Rest(x)),
        ("KeyBind_Build_Research", "<Keyboard>/f7", (c, x) => c.OnKeyBind_Build_Research(x)),
        ("KeyBind_Build_Decor", "<Keyboard>/f8", (c, x) => c.OnKeyBind_Build_Decor(x)),
        ("KeyBind_Time_Switch", "<Keyboard>/space", (c, x) => c.OnKeyBind_Time_Switch(x)),
        ("KeyBind_GameSpeed_Pause", "<Keyboard>/0", (c, x) => c.OnKeyBind_GameSpeed_Pause(x)),
        ("KeyBind_GameSpeed_Play", "<Keyboard>/1", (c, x) => c.OnKeyBind_GameSpeed_Play(x)),
        ("KeyBind_GameSpeed_Forward", "<Keyboard>/2", (c, x) => c.OnKeyBind_GameSpeed_Forward(x)),
        ("KeyBind_GameSpeed_FastForward", "<Keyboard>/3", (c, x) => c.OnKeyBind_GameSpeed_FastForward(x)),
        ("SwitchPrioritiesVisibility", "<Keyboard>/p", (c, x) => c.OnSwitchPrioritiesVisibility(x)),
        ("ShowHideLights", "<Keyboard>/l", (c, x) => c.OnShowHideLights(x)),
        ("ShowHideDecorations", "<Keyboard>/o", (c, x) => c.OnShowHideDecorations(x)),
        ("HideMapOverlays", "<Keyboard>/h", (c, x) => c.OnHideMapOverlays(x)),
        ("OpenSimList", "<Keyboard>/tab", (c, x) => c.OnOpenSimList(x)),
        ("ShowHideLegendsOverlay", "<Keyboard>/g", (c, x) => c.OnShowHideLegendsOverlay(x)),
        ("ToggleResearch", "<Keyboard>/r", (c, x) => c.OnToggleResearch(x)),
        ("CenterOnGate", "<Keyboard>/home", (c, x) => c.OnCenterOnGate(x)),
        ("OnShowHideDevils", "<Keyboard>/v", (c, x) => c.OnOnShowHideDevils(x)),
        ("ShowNotificationPanel", "<Keyboard>/n", (c, x) => c.OnShowNotificationPanel(x)),
        ("ExpandAllResourcesHotkeyPressed", "<Keyboard>/e", (c, x) => c.OnExpandAllResourcesHotkeyPressed(x)),
        ("Rec_SwitchUIVisibility", "<Keyboard>/numpad1", (c, x) => c.OnRec_SwitchUIVisibility(x)),
        ("Rec_ChangeSimActionSpeeds", "<Keyboard>/numpad2", (c, x) => c.OnRec_ChangeSimActionSpeeds(x)),
        ("Rec_SpawnNewSim", "<Keyboard>/numpad3", (c, x) => c.OnRec_SpawnNewSim(x)),
        ("Rec_SaveCamPosition", "<Keyboard>/numpad4", (c, x) => c.OnRec_SaveCamPosition(x)),
        ("Rec_BlockUnblockCamAndMoveToSavedPos", "<Keyboard>/numpad5", (c, x) => c.OnRec_BlockUnblockCamAndMoveToSavedPos(x)),
    };

    /// <summary>
    /// Owned by this instance and never exposed directly; UIActions reaches it only through
    /// m_UI_ScrollWheel.
    /// </summary>
    private readonly InputActionMap m_UI;
    /// <summary>
    /// Kept as a field so UIActions.ScrollWheel returns the action without a lookup by name.
    /// </summary>
    private readonly InputAction m_UI_ScrollWheel;
    private readonly InputActionMap m_Keybindings;
    /// <summary>
    /// There is one slot per keybindings row, at the same index. Each slot holds the delegate
    /// SetCallbacks attached to that action, or null when none is attached. The array can take its
    /// size from keybindings.Length because static initializers run before any instance field
    /// initializer.
    /// </summary>
    private readonly Action<InputAction.CallbackContext>[] m_KeybindingsHandlers = new Action<InputAction.CallbackContext>[keybindings.Length];

    /// <summary>
    /// Actions added to a new map start disabled, so nothing fires until Enable is called.
    /// </summary>
    public HellArchitect()
    {
        m_UI = new InputActionMap("UI");
        // PassThrough reports every change of the scroll value as performed, without the press
        // threshold a Button action applies.
        m_UI_ScrollWheel = m_UI.AddAction("ScrollWheel", InputActionType.PassThrough, "<Mouse>/scroll");

        m_Keybindings = new InputActionMap("Keybindings");
        // Each row adds one action, so the map holds as many actions as keybindings has rows. Row
        // names must stay unique, because SetCallbacks and the KeybindingsActions properties find
        // actions by name.
        foreach (var keybinding in keybindings)
        {
            // A Button action with no interaction goes started and then performed when the key is
            // pressed, and canceled when it is released. So one press of S reaches
            // OnKeyBind_Select in all three phases.
            m_Keybindings.AddAction(keybinding.name, InputActionType.Button, keybinding.binding);
        }
    }

    public void Enable()
    {
        m_UI.Enable();
        m_Keybindings.Enable();
    }

    /// <summary>
    /// Disabled actions fire no callbacks, but handlers added by SetCallbacks stay subscribed. Only
    /// SetCallbacks(null) removes them.
    /// </summary>
    public void Disable()
    {
        m_UI.Disable();
        m_Keybindings.Disable();
    }

    /// <summary>
    /// A struct copy holding only the back reference, so every copy returns the same InputAction.
    /// </summary>
    public UIActions UI => new UIActions(this);

    public struct UIActions
    {
        private HellArchitect m_Wrapper;

        public UIActions(HellArchitect wrapper)
        {
            m_Wrapper = wrapper;
        }

        /// <summary>
        /// The mouse wheel; callbacks read its Vector2 value, positive y for rolling up.
        /// </summary>
        public InputAction ScrollWheel => m_Wrapper.m_UI_ScrollWheel;
    }

    /// <summary>
    /// Like UI, this returns a new struct on each read, and every copy works on the same
    /// m_Keybindings map.
    /// </summary>
    public KeybindingsActions Keybindings => new KeybindingsActions(this);

    public struct KeybindingsActions
    {
        private HellArchitect m_Wrapper;

        public KeybindingsActions(HellArchitect wrapper)
        {
            m_Wrapper = wrapper;
        }

        /// <summary>
        /// Each of these properties looks the action up by name on every read. A name that matches
        /// no row gives null, since FindAction is called without throwIfNotFound.
        /// </summary>
        public InputAction KeyBind_Select => Get().FindAction("KeyBind_Select");
        public InputAction KeyBind_Dig => Get().FindAction("KeyBind_Dig");
        public InputAction KeyBind_Build => Get().FindAction("KeyBind_Build");
        public InputAction KeyBind_Deconstruct => Get().FindAction("KeyBind_Deconstruct");
        public InputAction KeyBind_Cancel => Get().FindAction("KeyBind_Cancel");
        public InputAction KeyBind_Time_Switch => Get().FindAction("KeyBind_Time_Switch");
        public InputAction KeyBind_GameSpeed_Play => Get().FindAction("KeyBind_GameSpeed_Play");
        public InputAction KeyBind_GameSpeed_Forward => Get().FindAction("KeyBind_GameSpeed_Forward");
        public InputAction KeyBind_GameSpeed_FastForward => Get().FindAction("KeyBind_GameSpeed_FastForward");
        public InputAction SwitchPrioritiesVisibility => Get().FindAction("SwitchPrioritiesVisibility");
        public InputAction ShowHideLights => Get().FindAction("ShowHideLights");
        public InputAction ShowHideDecorations => Get().FindAction("ShowHideDecorations");
        public InputAction OpenSimList => Get().FindAction("OpenSimList");
        public InputAction ShowHideLegendsOverlay => Get().FindAction("ShowHideLegendsOverlay");
        public InputAction ToggleResearch => Get().FindAction("ToggleResearch");
        public InputAction CenterOnGate => Get().FindAction("CenterOnGate");
        public InputAction OnShowHideDevils => Get().FindAction("OnShowHideDevils");
        public InputAction ShowNotificationPanel => Get().FindAction("ShowNotificationPanel");

        /// <summary>
        /// Returns the single shared map, so changes made through any KeybindingsActions copy
        /// affect all copies.
        /// </summary>
        public InputActionMap Get()
        {
            return m_Wrapper.m_Keybindings;
        }

        /// <summary>
        /// Routes the started, performed and canceled phases of every action to the matching
        /// method of instance, replacing the previous instance; null only removes it.
        /// </summary>
        public void SetCallbacks(IKeybindingsActions instance)
        {
            // The index i ties each row of keybindings to its slot in m_KeybindingsHandlers.
            for (int i = 0; i < keybindings.Length; i++)
            {
                // This lookup always finds an action, because the constructor added every row's
                // name to this map.
                InputAction action = Get().FindAction(keybindings[i].name);
                Action<InputAction.CallbackContext> handler = m_Wrapper.m_KeybindingsHandlers[i];
                // A delegate can only be removed with -= using the same instance that was added,
                // which is why the previous handler is read back from its slot.
                if (handler != null)
                {
                    action.started -= handler;
                    action.performed -= handler;
                    action.canceled -= handler;
                }

                // Clearing first means the slot ends up null when instance is null, leaving
                // nothing to detach on the next call.
                handler = null;
                if (instance != null)
                {
                    // The row's delegate is copied to a local on purpose. A lambda that read
                    // keybindings[i] would capture the one shared loop variable i. That variable
                    // equals keybindings.Length after the loop, so every handler would index past
                    // the end of the array.
                    var callback = keybindings[i].callback;
                    // A new delegate is made on every call. It binds this row's interface method
                    // to instance; for row 0 it calls instance.OnKeyBind_Select(context).
                    handler = context => callback(instance, context);
                    // One delegate serves all three phases, so an implementation that should act
                    // once per press must check context.phase or context.performed.
                    action.started += handler;
                    action.performed += handler;
                    action.canceled += handler;
                }
                // The handler is stored even when it is null, so the slot always mirrors what is
                // currently subscribed to this action.
                m_Wrapper.m_KeybindingsHandlers[i] = handler;
            }
        }
    }

    /// <summary>
    /// The table's lambdas call one method here per row. A new row therefore needs a matching
    /// method, and every implementer must provide all of them, including the Rec_ ones.
    /// </summary>
    public interface IKeybindingsActions
    {
        void OnKeyBind_Select(InputAction.CallbackContext context);
        void OnKeyBind_Dig(InputAction.CallbackContext context);
        void OnKeyBind_Build(InputAction.CallbackContext context);
        void OnKeyBind_Deconstruct(InputAction.CallbackContext context);
        void OnKeyBind_Cancel(InputAction.CallbackContext context);
        void OnKeyBind_Build_Tortures(InputAction.CallbackContext context);
        void OnKeyBind_Build_Basic(InputAction.CallbackContext context);
        void OnKeyBind_Build_Food(InputAction.CallbackContext context);
        void OnKeyBind_Build_Refinement(InputAction.CallbackContext context);
        void OnKeyBind_Build_Drink(InputAction.CallbackContext context);
        void OnKeyBind_Build_Rest(InputAction.CallbackContext context);
        void OnKeyBind_Build_Research(InputAction.CallbackContext context);
        void OnKeyBind_Build_Decor(InputAction.CallbackContext context);
        void OnKeyBind_Time_Switch(InputAction.CallbackContext context);
        void OnKeyBind_GameSpeed_Pause(InputAction.CallbackContext context);
        void OnKeyBind_GameSpeed_Play(InputAction.CallbackContext context);
        void OnKeyBind_GameSpeed_Forward(InputAction.CallbackContext context);
        void OnKeyBind_GameSpeed_FastForward(InputAction.CallbackContext context);
        void OnSwitchPrioritiesVisibility(InputAction.CallbackContext context);
        void OnShowHideLights(InputAction.CallbackContext context);
        void OnShowHideDecorations(InputAction.CallbackContext context);
        void OnHideMapOverlays(InputAction.CallbackContext context);
        void OnOpenSimList(InputAction.CallbackContext context);
        void OnShowHideLegendsOverlay(InputAction.CallbackContext context);
        void OnToggleResearch(InputAction.CallbackContext context);
        void OnCenterOnGate(InputAction.CallbackContext context);
        void OnOnShowHideDevils(InputAction.CallbackContext context);
        void OnShowNotificationPanel(InputAction.CallbackContext context);
        void OnExpandAllResourcesHotkeyPressed(InputAction.CallbackContext context);
        void OnRec_SwitchUIVisibility(InputAction.CallbackContext context);
        void OnRec_ChangeSimActionSpeeds(InputAction.CallbackContext context);
        void OnRec_SpawnNewSim(InputAction.CallbackContext context);
        void OnRec_SaveCamPosition(InputAction.CallbackContext context);
        void OnRec_BlockUnblockCamAndMoveToSavedPos(InputAction.CallbackContext context);
    }
}
