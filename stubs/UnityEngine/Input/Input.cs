// Stand-in for Unity (UnityEngine): Input — the old input manager, read from the device state the host feeds (StandInInput).
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) => StandInInput.Held(key);
        public static bool GetKeyDown(KeyCode key) => StandInInput.Down(key);
        public static bool GetKeyUp(KeyCode key) => StandInInput.Up(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKeyDown => StandInInput.AnyDown;
        public static Vector3 mousePosition => StandInInput.mousePosition;

        /// <summary>Unsmoothed here, so the same as <see cref="GetAxisRaw"/>.</summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        /// <summary>Unity's default axes: arrows or WASD, the wheel (0.1 a notch) and mouse motion.</summary>
        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D),
            "Vertical" => Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W),
            "Mouse ScrollWheel" => StandInInput.scroll.y * 0.1f,
            "Mouse X" => StandInInput.mouseDelta.x * 0.1f,
            "Mouse Y" => StandInInput.mouseDelta.y * 0.1f,
            _ => throw new System.ArgumentException($"Input Axis {axisName} is not setup."),
        };

        static float Axis(KeyCode neg, KeyCode altNeg, KeyCode pos, KeyCode altPos)
            => (GetKey(pos) || GetKey(altPos) ? 1f : 0f) - (GetKey(neg) || GetKey(altNeg) ? 1f : 0f);
    }
}
