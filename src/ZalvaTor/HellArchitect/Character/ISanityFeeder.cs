namespace ZalvaTor.HellArchitect.Characters
{
    /// <summary>
    /// A source of a character's sanity: CharactersSanity normalizes each feeder's ratio and
    /// averages them.
    /// </summary>
    public interface ISanityFeeder
    {
        /// <summary>
        /// How full the source is, from 0 to 1.
        /// </summary>
        float GetFeederRatio();
    }
}
