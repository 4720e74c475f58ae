/*
 * Base for map overlays built from a list of objects of type T. Subclasses supply the objects and
 * build one overlay per object, and this class keeps them in overlayObjects.
 */
using System.Collections.Generic;

namespace ZalvaTor.HellArchitect.Map.Overlays
{
    public abstract class GenericOverlayController<T> : BaseMapOverlayController
    {
        protected abstract List<T> getCurrentMapObjects();

        public abstract void AddOverlay(T obj, string constructionName = "");
        protected abstract bool IsInOverlayType(T construction);

        protected List<T> overlayObjects = new List<T>();

        /// <summary>
        /// Builds overlays for the current map objects, then hides all tiles so the overlays start
        /// off.
        /// </summary>
        public override void init()
        {
            base.init();
            overlayObjects = getCurrentMapObjects();
            createOverlays(overlayObjects);
            setAllTilesVisibility(false);
        }
        
        protected void createOverlays(List<T> constructionObjects)
        {
            if (constructionObjects.Count > 0)
            {
                for (int i = 0; i < constructionObjects.Count; i++)
                {
                    T obj = constructionObjects[i];
                    AddOverlay(obj);
                }
            }
        }

        public virtual void RemoveOverlay(T construction)
        {
            // The object's index also locates its tiles group, so overlayObjects must stay in the
            // same order as the groups; unknown objects are ignored.
            int index = overlayObjects.IndexOf(construction);
            if (index < 0)
            {
                return;
            }

            RemoveTilesGroup(index);
            overlayObjects.Remove(construction);
        }
    }
}
