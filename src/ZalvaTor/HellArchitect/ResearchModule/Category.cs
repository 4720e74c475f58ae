namespace ZalvaTor.HellArchitect.ResearchModule
{
    /// <summary>
    /// The part of the research tree a node belongs to; positions are normalized per category.
    /// </summary>
    public enum Category
    {
        GENERAL
    }
}
