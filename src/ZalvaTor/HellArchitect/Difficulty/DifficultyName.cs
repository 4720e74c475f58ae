namespace ZalvaTor.HellArchitect.Difficulty
{
    /// <summary>
    /// The difficulty levels, stored as their number (PlayerPrefs "Difficulty", saves); 0 is the
    /// easiest.
    /// </summary>
    public enum DifficultyName
    {
        Heaven,
        Hell,
        Inferno
    }
}
