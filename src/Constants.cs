/// <summary>
/// Shared scale constants; PER_SEC_TO_PER_MIN is one sixtieth.
/// </summary>
public class Constants 
{
    public const float TICK_MULTIPLIER= 0.01f;
    public const float PER_SEC_TO_PER_MIN = 1/60f;
}
