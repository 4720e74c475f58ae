/// <summary>
/// Subclass of RandomEventUIPanel that adds no members, so it behaves exactly as its base.
/// </summary>
public class RandomEventUIPanelMulti : RandomEventUIPanel
{
}
