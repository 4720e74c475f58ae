// Stand-in for Unity (UnityEngine.InputSystem, UnityEngine.InputSystem.Controls): controls that read the device state the host feeds.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        internal readonly List<InputControl> children = new List<InputControl>();
        protected InputControl(string name) { this.name = name; }
        public string name { get; }
        public abstract object ReadValueAsObject();

        /// <summary>How far the control is actuated: 0 at rest, 1 for a pressed button.</summary>
        internal virtual float magnitude => 0f;

        internal InputControl Child(string childName) => children.Find(c => string.Equals(c.name, childName, StringComparison.OrdinalIgnoreCase));
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        protected InputControl(string name) : base(name) { }
        public abstract TValue ReadValue();
        public override object ReadValueAsObject() => ReadValue();
    }

    public abstract class InputDevice : InputControl
    {
        protected InputDevice(string name) : base(name) { }
        public override object ReadValueAsObject() => null;
    }
}

namespace UnityEngine.InputSystem.Controls
{
    /// <summary>
    /// Unity's AxisControl can clamp, normalize, scale and invert by parameter; this one always
    /// returns the raw value it reads.
    /// </summary>
    public class AxisControl : InputControl<float>
    {
        readonly Func<float> read;
        internal AxisControl(string name, Func<float> read) : base(name) { this.read = read; }
        public override float ReadValue() => read();
        internal override float magnitude => Math.Abs(ReadValue());
    }

    /// <summary>A key or mouse button: 1 while held.</summary>
    public class ButtonControl : AxisControl
    {
        readonly KeyCode key;
        internal ButtonControl(string name, KeyCode key) : base(name, () => StandInInput.Held(key) ? 1f : 0f) { this.key = key; }
        public bool isPressed => StandInInput.Held(key);
        public bool wasPressedThisFrame => StandInInput.Down(key);
        public bool wasReleasedThisFrame => StandInInput.Up(key);
    }

    public class KeyControl : ButtonControl
    {
        internal KeyControl(string name, KeyCode key) : base(name, key) { }
    }

    public class Vector2Control : InputControl<Vector2>
    {
        readonly Func<Vector2> read;

        internal Vector2Control(string name, Func<Vector2> read) : base(name)
        {
            this.read = read;
            children.Add(x = new AxisControl("x", () => read().x));
            children.Add(y = new AxisControl("y", () => read().y));
        }

        public AxisControl x { get; }
        public AxisControl y { get; }
        public override Vector2 ReadValue() => read();
        internal override float magnitude => ReadValue().magnitude;
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>A step that changes a control's value on its way to an action (not applied by this stand-in's bindings).</summary>
    public abstract class InputProcessor<TValue> where TValue : struct
    {
        public abstract TValue Process(TValue value, InputControl control);
    }
}
