/// <summary>
/// Empty marker; BloodToggle checks the direct children of objects carrying it for blood sprites.
/// </summary>
public class TurnOffSpriteRenderersInChildren : BaseComponentCacheBehaviour
{   
}
