using UnityEngine;

/// <summary>
/// Debug drawer classes with useful functions for debugging in unity (and nothing more)
/// WARNING: If you use them make sure you send to DrawGizmos() and not OnDrawGizmos()
/// </summary>
public class HelpingDebugDrawers
{
    /// <summary>
    /// You don't need it really, but just to have...
    /// </summary>
    /// <param name="pos">Position</param>
    /// <param name="size">size</param>
    /// <param name="color">Color</param>
    public static void drawRectangle(Vector2 pos, int size, Color color)
    {
        // Saves the caller's gizmo colour and puts it back after drawing, so other gizmo code
        // keeps its own colour.
        var save = Gizmos.color;
        Gizmos.color = color;
        // Square with pos as its lower-left corner. For example, pos (2,3) and size 4 gives
        // corners (2,3), (2,7), (6,7), (6,3).
        Gizmos.DrawLine(new Vector3(pos.x, pos.y, 0), new Vector3(pos.x, pos.y + size, 0));
        Gizmos.DrawLine(new Vector3(pos.x, pos.y + size, 0), new Vector3(pos.x + size, pos.y + size, 0));
        Gizmos.DrawLine(new Vector3(pos.x + size, pos.y + size, 0), new Vector3(pos.x + size, pos.y, 0));
        Gizmos.DrawLine(new Vector3(pos.x + size, pos.y, 0), new Vector3(pos.x, pos.y, 0));
        Gizmos.color = save;
    }
}
