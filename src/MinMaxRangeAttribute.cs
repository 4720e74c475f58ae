using System;

/// <summary>
/// Attribute for floats to allow them to draw only in Boundaries
/// </summary>
public class MinMaxRangeAttribute : Attribute
{
    /// <summary>
    /// Bounds are stored as passed, with no ordering check between them.
    /// </summary>
    public MinMaxRangeAttribute(float min, float max)
    {
        Min = min;
        Max = max;
    }

    public float Min { get; private set; }
    public float Max { get; private set; }
}
