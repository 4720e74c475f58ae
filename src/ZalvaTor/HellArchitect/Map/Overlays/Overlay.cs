/*
 * Holds the MapType enum, which lists every kind of map overlay that the controllers are keyed by.
 */
namespace ZalvaTor.HellArchitect.Map.Overlays
{
    public class Overlay
    {
        public enum MapType
        {
            Priority,
            Light,
            Decoration,
            Legends,
            SimList,
            Research,
            Devils
        }
    }
}
