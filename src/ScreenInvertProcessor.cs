using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Input processor for pointer positions: while UseInvert is set it mirrors a position across the
/// screen, for the inverted-input feature. FeaturesFlagsController keeps UseInvert in step with
/// that flag, and the menus clear it while they are shown.
/// </summary>
public class ScreenInvertProcessor : InputProcessor<Vector2>
{
    public static bool UseInvert;

    public override Vector2 Process(Vector2 value, InputControl control)
    {
        return UseInvert ? new Vector2(Screen.width - value.x, Screen.height - value.y) : value;
    }
}
