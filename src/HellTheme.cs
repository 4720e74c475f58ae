/*
 * Fixed theme colors shared as static readonly values.
 */
using UnityEngine;



public static class HellTheme
{
    public static readonly Color FullDark = Color.black;
    public static readonly Color FullBright = Color.white;

    /// <summary>
    /// Each Color32 converts to Color by dividing by 255; for example, 131 becomes about 0.514.
    /// </summary>
    public static readonly Color Gradient1 = new Color32(131, 93, 60, 255);
    public static readonly Color Gradient2 = new Color32(206, 154, 109, 255);
    public static readonly Color Gradient3 = new Color32(232, 131, 138, 255);
    public static readonly Color Gradient4 = new Color32(254, 236, 220, 255);

    public static readonly Color Highlight1 = new Color32(167, 3, 3, 255);
    public static readonly Color Highlight2 = new Color32(217, 0, 0, 255);

    /// <summary>
    /// A red-tinted value (1, 0.5, 0.5); DisabledOff is the green-tinted mirror.
    /// </summary>
    public static readonly Color DisabledOn = new Color(1, 0.5f, 0.5f);
    public static readonly Color DisabledOff = new Color(0.5f, 1f, 0.5f);
}
