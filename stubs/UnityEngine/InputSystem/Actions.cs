// Stand-in for Unity (UnityEngine.InputSystem): actions, maps, assets, bindings — enabled actions follow their controls at each frame's start.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public struct InputBinding
    {
        public InputBinding(string path, string action = null) { this.path = path; this.action = action; overridePath = null; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string action { get; set; }
        public string effectivePath => overridePath ?? path;
    }

    public class InputAction
    {
        static readonly List<InputAction> enabledActions = new List<InputAction>();
        internal readonly List<InputBinding> m_Bindings = new List<InputBinding>();
        object value;
        bool actuated;

        public InputAction(string name = null, InputActionType type = default, string binding = null, string interactions = null)
        {
            this.name = name;
            this.type = type;
            this.interactions = interactions;
            if (binding != null)
                m_Bindings.Add(new InputBinding(binding, name));
        }

        public string name { get; }
        public InputActionType type { get; }
        /// <summary>"hold": the action starts on press, performs once held 0.4 s (Unity's default hold time) and cancels on
        /// release.</summary>
        public string interactions { get; }
        float pressTime;
        public InputActionMap actionMap { get; internal set; }
        public IReadOnlyList<InputBinding> bindings => m_Bindings;
        public bool enabled { get; private set; }
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public event Action<CallbackContext> started, performed, canceled;
        public override string ToString() => actionMap != null ? $"{actionMap.name}/{name}" : name;

        /// <summary>The value of the control that last drove the action; default when at rest.</summary>
        public TValue ReadValue<TValue>() where TValue : struct => new CallbackContext(this, phase, value).ReadValue<TValue>();

        public void Enable()
        {
            if (enabled)
                return;
            enabled = true;
            // actuated starts false, so a button already held when the action is enabled starts
            // and performs at the next update. In Unity, only Value actions take such an initial
            // state check.
            phase = InputActionPhase.Waiting;
            enabledActions.Add(this);
        }

        /// <summary>An action in progress is canceled.</summary>
        public void Disable()
        {
            if (!enabled)
                return;
            if (phase == InputActionPhase.Started || phase == InputActionPhase.Performed)
                Raise(InputActionPhase.Canceled, canceled, null);
            enabled = false;
            actuated = false;
            value = null;
            phase = InputActionPhase.Disabled;
            enabledActions.Remove(this);
        }

        /// <summary>
        /// Polls each enabled action's current control state once per call, whereas Unity processes
        /// queued input events, so a press and release that both fall between two calls raise
        /// nothing here.
        /// </summary>
        internal static void UpdateEnabled()
        {
            foreach (var action in enabledActions.ToArray())
                if (action.enabled)
                    action.Update();
        }

        /// <summary>
        /// Takes the most actuated bound control. Buttons start and perform when pressed and cancel when released;
        /// values start and perform when they leave rest, perform on each change and cancel back at rest;
        /// pass-through actions perform on each change.
        /// </summary>
        void Update()
        {
            object now = null;
            float magnitude = 0f;
            foreach (var binding in m_Bindings)
            {
                InputControl control = Resolve(binding.effectivePath);
                if (control != null && (now == null || control.magnitude > magnitude))
                {
                    now = control.ReadValueAsObject();
                    magnitude = control.magnitude;
                }
            }
            if (now == null)
                return;
            bool wasActuated = actuated, changed = value != null ? !now.Equals(value) : magnitude > 0f;
            actuated = type == InputActionType.Button ? magnitude >= 0.5f : magnitude > 0f;
            // Only the exact string "hold" is recognised here. Parameters such as
            // "hold(duration=1)" and other interactions such as "tap" or "press" leave the action
            // behaving as if it had none, while Unity parses them.
            if (interactions == "hold")
            {
                if (actuated && !wasActuated)
                {
                    pressTime = Time.unscaledTime;
                    Raise(InputActionPhase.Started, started, now);
                }
                else if (actuated && phase == InputActionPhase.Started && Time.unscaledTime - pressTime >= 0.4f)
                    Raise(InputActionPhase.Performed, performed, now);
                else if (!actuated && wasActuated)
                    Raise(InputActionPhase.Canceled, canceled, now);
                return;
            }
            if (type == InputActionType.PassThrough && changed)
            {
                Raise(InputActionPhase.Performed, performed, now);
                return;
            }
            if (type != InputActionType.Value && actuated == wasActuated || !changed)
            {
                value = now;
                return;
            }
            if (actuated && !wasActuated)
                Raise(InputActionPhase.Started, started, now);
            if (actuated)
                Raise(InputActionPhase.Performed, performed, now);
            else if (wasActuated)
                Raise(InputActionPhase.Canceled, canceled, now);
            else
                value = now;
        }

        void Raise(InputActionPhase newPhase, Action<CallbackContext> callbacks, object newValue)
        {
            value = newValue;
            phase = newPhase;
            var context = new CallbackContext(this, newPhase, newValue);
            if (callbacks != null)
                foreach (Action<CallbackContext> callback in callbacks.GetInvocationList())
                {
                    try { callback(context); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            if (newPhase == InputActionPhase.Canceled)
                phase = InputActionPhase.Waiting;
        }

        /// <summary>Finds the control of a path such as "&lt;Keyboard&gt;/space" or "&lt;Mouse&gt;/scroll/y".</summary>
        static InputControl Resolve(string path)
        {
            string[] parts = path.Split('/');
            // Only keyboard and mouse layouts resolve. "<Pointer>" means the mouse alone, not pens
            // or touch as in Unity, and other devices such as "<Gamepad>" give null, so their
            // bindings never drive the action; composite bindings are absent too.
            InputControl control = parts[0].Trim('<', '>').ToLowerInvariant() switch
            {
                "keyboard" => Keyboard.current,
                "mouse" or "pointer" => Mouse.current,
                _ => null,
            };
            for (int i = 1; i < parts.Length && control != null; i++)
                control = control.Child(parts[i]);
            return control;
        }

        public struct CallbackContext
        {
            readonly object value;

            internal CallbackContext(InputAction action, InputActionPhase phase, object value)
            {
                this.action = action;
                this.phase = phase;
                this.value = value;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;

            /// <summary>As in Unity, reading a type other than the control's throws.</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                if (value == null)
                    return default;
                if (value is TValue v)
                    return v;
                throw new InvalidOperationException($"Cannot read value of type '{typeof(TValue).Name}' from control bound to action '{action}' (value type '{value.GetType().Name}')");
            }
        }
    }

    public sealed class InputActionMap
    {
        internal readonly List<InputAction> m_Actions = new List<InputAction>();
        public InputActionMap(string name = null) { this.name = name; }
        public string name { get; }
        public InputActionAsset asset { get; internal set; }
        public IReadOnlyList<InputAction> actions => m_Actions;
        public bool enabled => m_Actions.Exists(a => a.enabled);
        public void Enable() => m_Actions.ForEach(a => a.Enable());
        public void Disable() => m_Actions.ForEach(a => a.Disable());

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            // Matches names only; Unity also accepts an action's ID here.
            var action = m_Actions.Find(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'", nameof(actionNameOrId));
            return action;
        }
    }

    public class InputActionAsset : ScriptableObject
    {
        internal readonly List<InputActionMap> m_ActionMaps = new List<InputActionMap>();
        public IReadOnlyList<InputActionMap> actionMaps => m_ActionMaps;
        public void Enable() => m_ActionMaps.ForEach(m => m.Enable());
        public void Disable() => m_ActionMaps.ForEach(m => m.Disable());

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var map = m_ActionMaps.Find(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (map == null && throwIfNotFound)
                throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{this}'", nameof(nameOrId));
            return map;
        }

        /// <summary>"Map/Action", or an action's name searched in every map.</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            int slash = actionNameOrId.IndexOf('/');
            InputAction action = slash >= 0
                ? FindActionMap(actionNameOrId[..slash])?.FindAction(actionNameOrId[(slash + 1)..])
                : m_ActionMaps.ConvertAll(m => m.FindAction(actionNameOrId)).Find(a => a != null);
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in '{this}'", nameof(actionNameOrId));
            return action;
        }
    }

    /// <summary>Builds actions and maps in code.</summary>
    public static class InputActionSetupExtensions
    {
        public static InputActionMap AddActionMap(this InputActionAsset asset, string name) => asset.AddActionMap(new InputActionMap(name));

        public static InputActionMap AddActionMap(this InputActionAsset asset, InputActionMap map)
        {
            map.asset = asset;
            asset.m_ActionMaps.Add(map);
            return map;
        }

        /// <summary>
        /// Unlike Unity, this stub doesn't reject an empty or duplicate name, or adding to an
        /// enabled map.
        /// </summary>
        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = default, string binding = null, string interactions = null)
        {
            var action = new InputAction(name, type, binding, interactions) { actionMap = map };
            map.m_Actions.Add(action);
            return action;
        }

        /// <summary>One more path that drives the action.</summary>
        public static void AddBinding(this InputAction action, string path) => action.m_Bindings.Add(new InputBinding(path, action.name));
    }
}
