namespace ZalvaTor.HellArchitect.ResearchModule
{
    /// <summary>
    /// What the player offers to pay a research node with: an amount of one resource.
    /// </summary>
    public class ResourceWallet
    {
        public ResourceType Resource;
        public float Amount;
    }
}
