/// <summary>
/// Serializable pair of floats giving the lower and upper bound of a range.
/// </summary>
[System.Serializable]
public struct RangedFloat
{
    public float minValue;
    public float maxValue;
}
