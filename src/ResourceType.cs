/// <summary>
/// Every resource of the game. MarketCardPanel indexes its icons by the value, so the order here is
/// the order of that array; NONE is the default and ALL stands for any resource.
/// </summary>
public enum ResourceType
{
    NONE,
    DIRT,
    COAL,
    METAL,
    STEEL,
    BLUE_CRYSTALS,
    GREEN_CRYSTAL,
    SUFFERING,
    ESSENCE,
    DIRTY_WATER,
    WATER,
    ENERGY_DRINK,
    ROOT_BEER,
    VODKA,
    COFFEE,
    TASTELESS_GLOOP,
    SIMPLE_MEAL,
    TASTY_MEAL,
    DIVINE_MEAL,
    STEAK,
    ROOTS,
    MEAT,
    POTATOES,
    MUSHROOMS,
    EXCREMENT,
    COFFEE_BEANS,
    WHEAT,
    PASTRIES,
    ALL
}
