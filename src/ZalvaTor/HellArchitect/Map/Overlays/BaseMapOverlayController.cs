/*
 * Keeps a list of overlay tile groups for a map overlay, shows or hides them all together and
 * ticks them only while they are shown. Subclasses fill overlays, usually through createOverlay,
 * which lays a diamond of tiles of a given radius around an object and, when overlayPointerActive
 * is set, adds a pointer carrying the subclass's getModifier result. overlaysOn is the single
 * visibility flag that subclasses read when they add new groups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Overlays
{
    public abstract class BaseMapOverlayController : BaseObject, IMapOverlayController
    {
        /// <summary>
        /// True while overlays are shown; within this class it changes only through
        /// setOverlayVisibility, which returns early when the requested value equals the current
        /// one.
        /// </summary>
        protected bool overlaysOn;

        [SerializeField]
        private SpriteRenderer _overlayTilePrefab;
        public SpriteRenderer OverlayTilePrefab
        {
            get { return this._overlayTilePrefab; }
        }

        public Overlay.MapType OverlayType;
        protected List<OverlayTilesGroup> overlays = new List<OverlayTilesGroup>();

        [Header("Parameters")]
        public Sprite overlaySprite;
        public bool overlayPointerActive;
        public Sprite overlayPointerSprite;

        public Overlay.MapType getOverlayType()
        {
            return OverlayType;
        }

        public virtual void switchOverlay()
        {
            setOverlayVisibility(!overlaysOn);
            GlobalDataContainer.It.infoPanelCtrl.hideAll();
        }

        /// <summary>
        /// Modifier handed to pointers built by createOverlay; it stays null unless a subclass
        /// overrides it.
        /// </summary>
        protected virtual CharacterModifier getModifier()
        {
            return null;
        }
        public void createOverlay(ref OverlayTilesGroup overlayTileRenderer
                                , GameObject forObj, float r
                                , Vector2 offset, Sprite overlaySprite
                                , string constructionName)
        {
            int forcedLayer = this.gameObject.layer;

            Transform forObjTransform = forObj.transform;
            // The diamond is placed at the truncated cell position, while the pointer keeps the
            // exact one. For an object at (10.7, 3.2) with offset (0.5, 0.5), that gives (11, 3)
            // and (11.2, 3.7).
            Vector2 posRounded = new Vector2((int)(forObjTransform.position.x + offset.x), (int)(forObjTransform.position.y + offset.y));
            Vector2 posOffset = new Vector2(forObjTransform.position.x + offset.x, forObjTransform.position.y + offset.y);
            overlayTileRenderer.CreateDiamond(r, overlaySprite, forObjTransform, posRounded, forcedLayer);
            if(overlayPointerActive)
            {
                overlayTileRenderer.CreatePointer(overlayPointerSprite,  posOffset, getModifier(), null, constructionName, forObjTransform, forcedLayer);
            }
        }

        /// <summary>
        /// Clears the group's tiles before dropping it from the list, so groups after it shift down
        /// one index.
        /// </summary>
        internal void RemoveTilesGroup(int index)
        {
            OverlayTilesGroup tilesGroup = overlays[index];
            tilesGroup.Clear();
            overlays.Remove(tilesGroup);
        }

        public void setOverlayVisibility(bool show)
        {
            if (this.overlaysOn == show) return;

            this.overlaysOn = show;
            setAllTilesVisibility(show);
        }

        internal OverlayTilesGroup GetTilesGroup()
        {
            return new OverlayTilesGroup();
        }

        public override void onFixedUpdate(float fixedDelta)
        {
            base.onFixedUpdate(fixedDelta);
            // Groups are ticked only while overlays are on, so hidden overlays cost no per-group
            // update.
            if (this.overlaysOn)
                foreach (OverlayTilesGroup ot in this.overlays)
                    ot.Update();
        }

        protected virtual void setAllTilesVisibility(bool show)
        {
            foreach (OverlayTilesGroup ot in this.overlays)
                ot.SetShow(show);
        }

        public bool IsTurnedOn()
        {
            return this.overlaysOn;
        }
    }
}
