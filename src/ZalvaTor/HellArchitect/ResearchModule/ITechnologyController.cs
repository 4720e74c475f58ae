namespace ZalvaTor.HellArchitect.ResearchModule
{
    /// <summary>
    /// A technology that research unlocks; TechnologyObject is the one kind.
    /// </summary>
    public interface ITechnologyController
    {
    }
}
