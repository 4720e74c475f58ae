/*
 * Shows each legend's aura as a set of map tiles and, while shown, narrows the display to the
 * legend selected in the character panel. legends and overlays are kept index-aligned: adding
 * writes a group at the legend's index, and removal shifts later groups down in step. Each added
 * legend is subscribed to onLegendChangedPosition, so its tiles are moved by the step it took
 * instead of being rebuilt, and OnDisable drops those subscriptions. Aura cells come from a
 * four-way flood fill that keeps cells strictly inside MaxAura of the legend's cell;
 * getAuraPositions offers the same fill without the controller's scratch fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Overlays
{
    public class LegendsOverlay : BaseMapOverlayController
    {
        public Sprite selectedOverlaySprite;

        [SerializeField]
        private List<LegendCharacter> legends = new List<LegendCharacter>();
        private OverlayTilesGroup selectedOverlay;
        private LegendCharacter selectedLegend;

        private List<OverlayTilesGroup> overlaysQueue = new List<OverlayTilesGroup>();
        /// <summary>
        /// Scratch state of the latest getPointsInAura call, which createOverlay reads right after
        /// the call.
        /// </summary>
        List<Vector2> positions = new List<Vector2>();
        private Vector2 usedVector;
        private bool[,] mapVisited;

        public bool LegendAlreadyInList(LegendCharacter lc)
        {
            return legends.Contains(lc);
        }
        public void AddLegend(LegendCharacter lc)
        {
            // Legends in limbo get no entry, no overlay and no subscription.
            if (lc.IsInLimbo)
            { return; }

            // The legend is added to legends first because AddOverlay and updateSelectedOverlay
            // find its index there.
            legends.Add(lc);

            AddOverlay(lc);
            updateSelectedOverlay(lc);
            lc.onLegendChangedPosition +=updateSelectedOverlay;
        }

        /// <summary>
        /// Unsubscribes every listed legend, so position events stop reaching this component while
        /// it is disabled.
        /// </summary>
        private void OnDisable()
        {
            foreach (LegendCharacter item in legends)
            {
                item.onLegendChangedPosition -= updateSelectedOverlay;
            }
        }

        public override void init()
        {
            base.init();
            setAllTilesVisibility(false);
        }

        /// <summary>
        /// Moves a legend's tiles by its change in cell since lastPositionOnOverlayX/Y instead of
        /// rebuilding them. A legend going from (10, 7) to (12, 7) shifts every tile by +2 on x.
        /// The shift is skipped when neither map dimension exceeds MaxAura.
        /// </summary>
        private void updateSelectedOverlay(LegendCharacter lc)
        {
            int xDiff = lc.MapPositionX - lc.lastPositionOnOverlayX;
            int yDiff = lc.MapPositionY - lc.lastPositionOnOverlayY;

            int index = legends.FindIndex(legend => legend == lc);
            float mapSize = ((LegendParameters)lc.charParams).MaxAura();
            MapGrid theMap = GlobalDataContainer.It.mapInfo.map;

            if (theMap.rowsCount > mapSize || theMap.columnsCount > mapSize)
            {
                overlays[index].Tiles.ForEach(tile =>
                {
                    tile.gameObject.transform.position = new Vector3(tile.gameObject.transform.position.x + xDiff
                                                           , tile.gameObject.transform.position.y + yDiff
                                                           , tile.gameObject.transform.position.z);
                });
            }
        }

        /// <summary>
        /// Does not call the base tick, so tile groups are not updated. While the overlay is on,
        /// which tiles are enabled follows the current selection on every tick.
        /// </summary>
        public override void onFixedUpdate(float fixedDelta)
        {
            if (!IsTurnedOn())
            { return; }

            EnableLegendOverlaysBySelection();
        }

        internal void RemoveLegend(LegendCharacter legendCharacter)
        {
            // Overlay removal comes first because it finds the group by the legend's position in
            // legends.
            RemoveOverlay(legendCharacter);
            legends.Remove(legendCharacter);
            // Unsubscribes the legend so a removed legend no longer moves tiles.
            legendCharacter.onLegendChangedPosition -= updateSelectedOverlay;
        }
        /// <summary>
        /// When the character panel is active and shows a legend, only that legend's group keeps
        /// enabled tiles; otherwise every tile is enabled. A selected legend missing from legends
        /// gives index -1, which matches no group and leaves all tiles disabled.
        /// </summary>
        private void EnableLegendOverlaysBySelection()
        {
            Character ch = GlobalDataContainer.It.selectionPanelsCtrl.characterPanel.character;

            selectedLegend = ch as LegendCharacter;
            if (selectedLegend != null 
                && GlobalDataContainer.It.selectionPanelsCtrl.characterPanel.IsActiveSelf())
            {
                int index = legends.FindIndex(legend => legend == ch);
                for (int i = 0; i < overlays.Count; i++)
                {
                    overlays[i].Tiles.ForEach(tile =>
                    {
                        tile.enabled = index == i;
                    });
                }
            }
            else
            {
                for (int i = 0; i < overlays.Count; i++)
                {
                    overlays[i].Tiles.ForEach(tile =>
                    {
                        tile.enabled = true;
                    });
                }
            }
        }

        public void RemoveOverlay(LegendCharacter lc)
        {
            int indexOverlay = 0;
            indexOverlay = legends.FindIndex(indexLegend => indexLegend == lc);

            // A legend that is not listed, or has no group at its index, is ignored.
            if (indexOverlay < 0 || indexOverlay >= overlays.Count)
            {
                return;
            }
            OverlayTilesGroup otrToRemove = overlays[indexOverlay];
            RemoveTilesGroup(otrToRemove);
            // Drops the null slot RemoveTilesGroup left, so later groups shift down to match
            // legends after the legend is removed.
            overlays.RemoveAt(indexOverlay);
        }

        protected override void setAllTilesVisibility(bool visibility)
        {
            foreach (OverlayTilesGroup ot in this.overlays)
            {
                if (ot == null)
                    continue;
                ot.SetShow(visibility);

                // Showing re-enables every tile, which undoes the selection filtering applied by
                // EnableLegendOverlaysBySelection.
                if(visibility)
                {
                    foreach (SpriteRenderer _overlayTile in ot.Tiles)
                    {
                        _overlayTile.enabled = true;
                    }
                }
            }
        }

        private OverlayTilesGroup AddOverlay(LegendCharacter legendCharacter)
        {
            int index = legends.FindIndex(legend => legendCharacter == legend);
            OverlayTilesGroup overlayTilesGropup = GetTilesGroup();
            createOverlay(ref overlayTilesGropup, legendCharacter);
            overlayTilesGropup.SetShow(overlaysOn);
            // Pads with null slots up to the index, so the write below always has a slot to fill.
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

        private void createOverlay(ref OverlayTilesGroup overlayTileRenderer
                                 ,LegendCharacter legendCharacter)
        {
            overlayTileRenderer.Tiles = new List<SpriteRenderer>();

            int forcedLayer = this.gameObject.layer;

            GameObject tilesGroup = new GameObject(legendCharacter.charParams.name + "_Aura");
            tilesGroup.transform.SetParent(GlobalDataContainer.It.legendsOverlay.transform);
            // Any group already at this legend's index is cleared and taken out before the new one
            // is built.
            RemoveOverlay(legendCharacter);

            // MaxAura is truncated to whole cells; for example, 4.8 gives a radius of 4, and the
            // fill then keeps offsets with squared distance up to 15.
            int auraLenght = (int)((LegendParameters)legendCharacter.charParams).MaxAura();
            getPointsInAura(legendCharacter.MapPositionX, legendCharacter.MapPositionY, auraLenght, ref overlayTileRenderer);

            Transform forObjTransform = legendCharacter.transform;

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
                Vector2 posOffset = (Vector2)forObjTransform.position + new Vector2(0.53f, 1.25f);
                LegendModifier lm = legendCharacter.legendModifierControl.GetAuraModifier();
                // Falls back to the absolute aura modifier when there is no regular aura modifier.
                if (lm == null)
                {
                    lm = legendCharacter.legendModifierControl.GetAuraModifierAbsolute();
                }
                overlayTileRenderer.CreatePointer(overlayPointerSprite, posOffset, lm, null, string.Empty, forObjTransform, forcedLayer);
            }
        }

        private List<Vector2> getPointsInAura(int startPosX, int startPosY, float maxDistance, ref OverlayTilesGroup overlayTileRenderer)
        {
            MapDataInfo mapInfo = GlobalDataContainer.It.mapInfo;
            mapVisited = new bool[mapInfo.map.rowsCount, mapInfo.map.columnsCount];
            positions.Clear();

            // When the radius exceeds the row count, one map-sized tile parented to the controller
            // replaces the fill, and positions stays empty.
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
        /// Static form of the flood fill: it allocates the visited grid and the result list when
        /// they are null, and passes both through every recursive call, so each cell is visited
        /// once and one list collects all results. With start (5,5) and maxDistance 2, the list
        /// ends with the nine cells of the 3 by 3 block, with the start first. Negative coordinates
        /// return the list unchanged.
        /// </summary>
        public static List<Vector2> getAuraPositions(bool[,] mapVisited, int startPosX, int startPosY, int posX, int posY, float maxDistance, List<Vector2> pos)
        {
            MapDataInfo mapInfo = GlobalDataContainer.It.mapInfo;
            if (mapVisited == null)
            {
                mapVisited = new bool[mapInfo.map.rowsCount, mapInfo.map.columnsCount];
            }
            if (pos == null)
            {
                pos = new List<Vector2>();
            }
            if (posX < 0 || posY < 0)
            {
                return pos;
            }

            // The cell is marked visited even when it is out of range, so it is never tested twice
            // and the fill stops there.
            mapVisited[posX, posY] = true;
            float xSqr = startPosX - posX;
            float ySqr = startPosY - posY;
            if ((xSqr * xSqr + ySqr * ySqr) < maxDistance * maxDistance)
            {
                Vector2 tmpPosition = new Vector2();
                tmpPosition.x = posX;
                tmpPosition.y = posY;
                pos.Add(tmpPosition);
                if (posX - 1 >= 0 && !mapVisited[posX - 1, posY]) pos = getAuraPositions(mapVisited, startPosX, startPosY, posX - 1, posY, maxDistance, pos);
                if (posX + 1 < mapVisited.GetLength(0) && !mapVisited[posX + 1, posY]) pos = getAuraPositions(mapVisited, startPosX, startPosY, posX + 1, posY, maxDistance, pos);
                if (posY - 1 >= 0 && !mapVisited[posX, posY - 1]) pos = getAuraPositions(mapVisited, startPosX, startPosY, posX, posY - 1, maxDistance, pos);
                if (posY + 1 < mapVisited.GetLength(1) && !mapVisited[posX, posY + 1]) pos = getAuraPositions(mapVisited, startPosX, startPosY, posX, posY + 1, maxDistance, pos);
                return pos;
            }
            return pos;
        }

        /// <summary>
        /// Instance form of the same fill, writing into positions through usedVector. Vector2 is a
        /// struct and is copied on each Add, so reusing the field keeps earlier entries intact.
        /// </summary>
        private void checkAdjacentPositions(int startPosX, int startPosY, int posX, int posY, float maxDistance)
        {
            if(posX < 0 || posY < 0)
            {
                return;
            }

            mapVisited[posX, posY] = true;
            float xSqr =  startPosX - posX;
            float ySqr =  startPosY - posY;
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
