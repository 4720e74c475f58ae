namespace ZalvaTor.HellArchitect.Map.Overlays
{
    /// <summary>
    /// A map overlay that the overlay controller turns on and off.
    /// </summary>
    public interface IMapOverlayController
    {
        void switchOverlay();

        void setOverlayVisibility(bool show);
    }
}
