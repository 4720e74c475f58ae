/// <summary>
/// CloudsControl's cloud kinds, in the order of its toShow flags. The needs come first, so that
/// index + 1 is the animator's needs status (1 bladder, 2 food, 3 rest, 4 drink); LIMBO is last.
/// </summary>
public enum cloudIndexs
{
    EVECUATION,
    HUNGER,
    TIREDNESS,
    THIRST,
    NOWAY,
    LIMBO
}
