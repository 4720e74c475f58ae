namespace ZalvaTor.HellArchitect.ResearchModule
{
    /// <summary>
    /// A research node's progress: LOCKED (the default) until the nodes it needs are developed,
    /// RESERCHABLE once it can be bought, PAID, DEVELOPING while its timer runs, then DEVELOPED.
    /// </summary>
    public enum State
    {
        LOCKED,
        RESERCHABLE,
        PAID,
        DEVELOPING,
        DEVELOPED
    }
}
