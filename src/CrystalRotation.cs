/// <summary>
/// Serializable set of the four directions a crystal can face.
/// </summary>
[System.Serializable]
public enum CrystalRotation
{
    Up,
    Down,
    Left,
    Right
}
