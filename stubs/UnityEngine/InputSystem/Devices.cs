// Stand-in for Unity (UnityEngine.InputSystem): Keyboard, Pointer and Mouse over the device state the host feeds.
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Keyboard : InputDevice
    {
        /// <summary>
        /// Always this one instance here, so never null; in Unity current is null until a keyboard
        /// is added.
        /// </summary>
        public static Keyboard current { get; } = new Keyboard();

        /// <summary>Input System key names (as in "&lt;Keyboard&gt;/space") for the keys KeyCode has.</summary>
        Keyboard() : base("Keyboard")
        {
            for (char c = 'a'; c <= 'z'; c++)
                Add(c.ToString(), KeyCode.A + (c - 'a'));
            for (int i = 0; i <= 9; i++)
            {
                Add(i.ToString(), KeyCode.Alpha0 + i);
                Add("numpad" + i, KeyCode.Keypad0 + i);
            }
            for (int i = 1; i <= 12; i++)
                Add("f" + i, KeyCode.F1 + i - 1);
            Add("space", KeyCode.Space); Add("enter", KeyCode.Return); Add("escape", KeyCode.Escape); Add("tab", KeyCode.Tab);
            Add("backspace", KeyCode.Backspace); Add("delete", KeyCode.Delete); Add("insert", KeyCode.Insert);
            Add("home", KeyCode.Home); Add("end", KeyCode.End); Add("pageUp", KeyCode.PageUp); Add("pageDown", KeyCode.PageDown);
            Add("leftArrow", KeyCode.LeftArrow); Add("rightArrow", KeyCode.RightArrow); Add("upArrow", KeyCode.UpArrow); Add("downArrow", KeyCode.DownArrow);
            Add("leftShift", KeyCode.LeftShift); Add("rightShift", KeyCode.RightShift); Add("leftCtrl", KeyCode.LeftControl);
            Add("rightCtrl", KeyCode.RightControl); Add("leftAlt", KeyCode.LeftAlt); Add("rightAlt", KeyCode.RightAlt);
            Add("quote", KeyCode.Quote); Add("comma", KeyCode.Comma); Add("minus", KeyCode.Minus); Add("period", KeyCode.Period);
            Add("slash", KeyCode.Slash); Add("semicolon", KeyCode.Semicolon); Add("equals", KeyCode.Equals);
            Add("leftBracket", KeyCode.LeftBracket); Add("backslash", KeyCode.Backslash); Add("rightBracket", KeyCode.RightBracket);
            Add("backquote", KeyCode.BackQuote); Add("numpadPeriod", KeyCode.KeypadPeriod); Add("numpadDivide", KeyCode.KeypadDivide);
            Add("numpadMultiply", KeyCode.KeypadMultiply); Add("numpadMinus", KeyCode.KeypadMinus); Add("numpadPlus", KeyCode.KeypadPlus);
            Add("numpadEnter", KeyCode.KeypadEnter);
        }

        void Add(string keyName, KeyCode key) => children.Add(new KeyControl(keyName, key));

        /// <summary>
        /// Only escapeKey is exposed as a property; Unity's Keyboard also has one per key
        /// (spaceKey, aKey and so on), plus shiftKey, ctrlKey, altKey and anyKey, which have no
        /// controls here.
        /// </summary>
        public KeyControl escapeKey => (KeyControl)Child("escape");
    }

    public class Pointer : InputDevice
    {
        protected Pointer(string name) : base(name)
        {
            children.Add(position = new Vector2Control("position", () => StandInInput.mousePosition));
            children.Add(delta = new Vector2Control("delta", () => StandInInput.mouseDelta));
        }

        public Vector2Control position { get; }
        public Vector2Control delta { get; }
    }

    public class Mouse : Pointer
    {
        /// <summary>
        /// Likewise never null, unlike Unity's.
        /// </summary>
        public static Mouse current { get; } = new Mouse();

        Mouse() : base("Mouse")
        {
            children.Add(scroll = new Vector2Control("scroll", () => StandInInput.scroll));
            children.Add(leftButton = new ButtonControl("leftButton", KeyCode.Mouse0));
            children.Add(rightButton = new ButtonControl("rightButton", KeyCode.Mouse1));
            children.Add(middleButton = new ButtonControl("middleButton", KeyCode.Mouse2));
        }

        public Vector2Control scroll { get; }
        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }
    }
}
