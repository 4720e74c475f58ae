/// <summary>
/// Pairs a building with its build category and list index, which locates its panel page.
/// </summary>
public class BuildingPageInfo
{
    public ConstructionsManager.ConstructionCategory category;
    public BaseConstruction building;
    public int index;
}
