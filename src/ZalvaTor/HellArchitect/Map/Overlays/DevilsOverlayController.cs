/*
 * Draws a circular aura of tiles around each devil on the map and keeps one tile group per devil.
 * The devils list and overlays are kept index-aligned: AddOverlay writes a devil's group at that
 * devil's index, padding with null slots, and RemoveOverlay drops the group at the same index, so
 * later entries shift in step. Aura cells come from a four-way flood fill that starts at the
 * devil's cell and keeps cells strictly inside the aura radius. The fill uses the positions,
 * usedVector and mapVisited fields as scratch state for one build at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Overlays
{
    public class DevilsOverlayController : BaseMapOverlayController
    {
        [SerializeField]
        private List<DevilObject> devils = new List<DevilObject>();
        private DevilObject selectedDevil;

        /// <summary>
        /// Scratch results of the latest getPointsInAura call; createOverlay reads them right after
        /// the call, before any other build can overwrite them.
        /// </summary>
        List<Vector2> positions = new List<Vector2>();
        private Vector2 usedVector;
        private bool[,] mapVisited;

        public bool DevilAlreadyInList(DevilObject devil)
        {
            return devils.Contains(devil);
        }
        public void AddDevil(DevilObject devil)
        {
            // The devil is added before its overlay because AddOverlay looks up the devil's index
            // in devils.
            devils.Add(devil);
            AddOverlay(devil);
        }

        public override void init()
        {
            base.init();
            // After base set-up, every existing group is hidden.
            setAllTilesVisibility(false);
        }

        /// <summary>
        /// Replaces the base tick without calling it, so this controller's tile groups are not
        /// updated on each fixed tick.
        /// </summary>
        public override void onFixedUpdate(float fixedDelta)
        {
            if (!IsTurnedOn())
            { return; }
        }

        internal void RemoveDevil(DevilObject devil)
        {
            // Overlay removal comes first because it finds the group by the devil's position in
            // devils.
            RemoveOverlay(devil);
            devils.Remove(devil);
        }

        public void RemoveOverlay(DevilObject devil)
        {
            int indexOverlay = 0;
            indexOverlay = devils.FindIndex(indexDevil=> indexDevil == devil);

            // A devil that is not listed, or has no group at its index, is ignored.
            if (indexOverlay < 0 || indexOverlay >= overlays.Count)
            {
                return;
            }
            OverlayTilesGroup otrToRemove = overlays[indexOverlay];
            RemoveTilesGroup(otrToRemove);
            // RemoveTilesGroup left a null in the slot. Removing that slot shifts later groups
            // down, matching devils once the devil itself is removed.
            overlays.RemoveAt(indexOverlay);
        }

        protected override void setAllTilesVisibility(bool visibility)
        {
            foreach (OverlayTilesGroup ot in this.overlays)
            {
                if (ot == null)
                    continue;
                ot.SetShow(visibility);

                // Showing re-enables every tile renderer, so tiles that were disabled one by one
                // appear again; hiding only calls SetShow.
                if (visibility)
                {
                    foreach (SpriteRenderer _overlayTile in ot.Tiles)
                    {
                        _overlayTile.enabled = true;
                    }
                }
            }
        }

        private OverlayTilesGroup AddOverlay(DevilObject devil)
        {
            int index = devils.FindIndex(devilIterated => devil == devilIterated);
            OverlayTilesGroup overlayTilesGropup = GetTilesGroup();
            createOverlay(ref overlayTilesGropup, devil);
            overlayTilesGropup.SetShow(overlaysOn);
            // When the index is past the end, null slots are appended up to it. For example, index
            // 3 with two groups adds slots 2 and 3 before the write.
            if (index >= overlays.Count)
            {
                for (int p = overlays.Count; p <= index; p++)
                {
                    overlays.Add(null);
                }
            }
            overlays[index] = overlayTilesGropup;

            return overlayTilesGropup;
        }

        private OverlayTilesGroup GetTilesGroup()
        {
            return new OverlayTilesGroup();
        }

        private void RemoveTilesGroup(OverlayTilesGroup tilesGroup)
        {
            int index = overlays.FindIndex(ol => ol == tilesGroup);
            tilesGroup.Clear();
            overlays[index] = null;
        }

        private void createOverlay(ref OverlayTilesGroup overlayTileRenderer,
                                    DevilObject devil)
        {
            overlayTileRenderer.Tiles = new List<SpriteRenderer>();

            int forcedLayer = this.gameObject.layer;

            GameObject tilesGroup = new GameObject(devil.name + "_Aura");
            tilesGroup.transform.SetParent(GlobalDataContainer.It.legendsOverlay.transform);
            // Any group already at this devil's index is cleared and taken out before the new one
            // is built.
            RemoveOverlay(devil);

            // The radius comes from the aura controller's maxDistance when present, else from the
            // effects' overlay range, else 0. It is truncated to whole cells, and 0 yields no
            // cells because no squared distance is below 0.
            int auraLenght = devil.DevilAuraCtrl == null
                                 ? devil.DevilEffects == null
                                     ? 0
                                     : (int)devil.DevilEffects.GetOverlayRange()
                                 : (int)devil.DevilAuraCtrl.maxDistance;
            getPointsInAura((int)devil.pos.x, (int)devil.pos.y, auraLenght, ref overlayTileRenderer);

            Transform forObjTransform = devil.transform;

            foreach (var p in positions)
            {
                overlayTileRenderer.CreateSingleAt(tilesGroup.transform, new Vector2(p.x, p.y)
                                                             , overlaySprite, forcedLayer);
                // The last entry of Tiles is taken as the tile just made; it is forced onto
                // sorting layer 0 and enabled.
                SpriteRenderer spRend = overlayTileRenderer.Tiles[overlayTileRenderer.Tiles.Count - 1].GetComponent<SpriteRenderer>();
                spRend.sortingLayerID = 0;
                spRend.enabled = true;
            }
            if (overlayPointerActive)
            {
                LegendModifier lm = devil.DevilAuraCtrl == null ? null : devil.DevilAuraCtrl.GetAuraModifier();
                Vector2 posOffset = (Vector2)forObjTransform.position + new Vector2(0.5f, 1.5f);
                overlayTileRenderer.CreatePointer(overlayPointerSprite, posOffset, lm, devil, devil.construct.name, forObjTransform, forcedLayer);
            }
        }

        private List<Vector2> getPointsInAura(int startPosX, int startPosY, float maxDistance, ref OverlayTilesGroup overlayTileRenderer)
        {
            MapDataInfo mapInfo = GlobalDataContainer.It.mapInfo;
            mapVisited = new bool[mapInfo.map.rowsCount, mapInfo.map.columnsCount];
            positions.Clear();

            // When the radius exceeds the row count, one tile scaled to rows by columns is placed
            // instead of running the fill, and positions stays empty. That tile is parented to the
            // controller and is Tiles[0] because createOverlay reset Tiles first.
            if (maxDistance > mapInfo.map.rowsCount)
            {
                overlayTileRenderer.CreateSingleAt(this.transform, new Vector2(49.5f, 49.5f), overlaySprite, this.gameObject.layer);
                overlayTileRenderer.Tiles[0].transform.localScale = new Vector3(mapInfo.map.rowsCount, mapInfo.map.columnsCount, 1);
            }
            else
            {
                checkAdjacentPositions(startPosX, startPosY, startPosX, startPosY, maxDistance);
            }
            return positions;
        }

        /// <summary>
        /// Marks the cell visited, and only when its squared distance from the start is below
        /// maxDistance squared does it record the cell and recurse into the unvisited neighbours.
        /// Cells outside the radius are marked but not expanded, which stops the fill. With
        /// maxDistance 2 from (5,5), the kept offsets have squared distance 0, 1 or 2, which gives
        /// the 3 by 3 block around the start.
        /// </summary>
        private void checkAdjacentPositions(int startPosX, int startPosY, int posX, int posY, float maxDistance)
        {
            if (posX < 0 || posY < 0)
            {
                return;
            }

            // mapVisited is indexed [x, y]; x is bounded by the first dimension, which is sized
            // from rowsCount.
            mapVisited[posX, posY] = true;
            float xSqr = startPosX - posX;
            float ySqr = startPosY - posY;
            if ((xSqr * xSqr + ySqr * ySqr) < maxDistance * maxDistance)
            {
                usedVector.x = posX;
                usedVector.y = posY;
                positions.Add(usedVector);
                if (posX - 1 >= 0 && !mapVisited[posX - 1, posY]) checkAdjacentPositions(startPosX, startPosY, posX - 1, posY, maxDistance);
                if (posX + 1 < mapVisited.GetLength(0) && !mapVisited[posX + 1, posY]) checkAdjacentPositions(startPosX, startPosY, posX + 1, posY, maxDistance);
                if (posY - 1 >= 0 && !mapVisited[posX, posY - 1]) checkAdjacentPositions(startPosX, startPosY, posX, posY - 1, maxDistance);
                if (posY + 1 < mapVisited.GetLength(1) && !mapVisited[posX, posY + 1]) checkAdjacentPositions(startPosX, startPosY, posX, posY + 1, maxDistance);
                return;
            }
        }
    }
}
