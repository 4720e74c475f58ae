/// <summary>
/// Construction data as the map marks hold it.
/// </summary>
public static class Constructions_SO
{
    /// <summary>
    /// A construction's BaseConstruction.BuildingDesc, converted to and from it.
    /// </summary>
    public class ConstructionInfo
    {
        private readonly BaseConstruction.BuildingDesc desc;

        private ConstructionInfo(BaseConstruction.BuildingDesc desc)
        {
            this.desc = desc;
        }

        public static implicit operator ConstructionInfo(BaseConstruction.BuildingDesc desc)
        {
            return new ConstructionInfo(desc);
        }

        public static implicit operator BaseConstruction.BuildingDesc(ConstructionInfo info)
        {
            return info.desc;
        }
    }
}
