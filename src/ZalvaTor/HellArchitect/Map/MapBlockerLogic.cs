/*
 * Keeps the list of blocker elements for the map. On first use it reads the map from the global
 * container, adds a blocker for each decor and one for the outer ring of cells. After that it
 * creates blockers for given positions and removes the blocker that covers given positions. Each
 * blocker is a child GameObject of the layer, with a BlockMapElement that locks and draws its
 * cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map
{
    /// <summary>
    /// Uzywana do informowania że komórka/komorki reprezentuje jednostka - np. budynek
    /// </summary>
    public class MapBlockerLogic
    {
        private bool inited = false;

        private MapGrid _usedMap;
        private MapBlockerDataSettings _settings;
        private GameObject _layer;

        public List<BlockMapElement> mapBlockers = new List<BlockMapElement>();

        
        public MapBlockerLogic(GameObject mapBlockerLayer, MapBlockerDataSettings settingsData)
        {
            _settings = settingsData;
            _layer = mapBlockerLayer;
        }

        private void init()
        {
            // The flag must be set before addDecors and the boundary call. Both go through
            // addBlockElements, which would otherwise call init again without end.
            inited = true;
            _usedMap = GlobalDataContainer.It.mapInfo.map;
            // Decors are added before the boundary. A decor origin on the edge therefore gets the
            // decor sprite, and the boundary blocker skips that already-locked cell.
            addDecors();

            var boundaryPositions = getBoundaryPositions();
            addBlockElements(boundaryPositions);
        }

        private void addDecors()
        {
            for (int j = 0; j < _usedMap.columnsCount; j++) {
                for (int k = 0; k < _usedMap.rowsCount; k++) {
                    // Cell (j,k) is read at index j*columnsCount+k. For example, with 40 columns,
                    // (2,5) reads index 85.
                    var type = _usedMap.grid[j*_usedMap.columnsCount+k].decoType;
                    if ( type != null) {
                        addSingleDecor(new Vector3(j,k,0), type.visual, type.width, type.height);
                    }
                }
            }
        }

        private void addSingleDecor(Vector3 position, Sprite img, int w, int h)
        {
            // Only the origin cell gets a sprite; the rest of the w by h area is just locked. For
            // w 2 and h 2 at (3,4), cells (3,4), (4,4), (3,5) and (4,5) are locked.
            Vector2[] poses = new Vector2[] { position };
            
            addBlockElements(poses,visual: img);
       
            for (int j = 0; j < w ; j++) {
                for (int k = 0; k < h; k++) {
                    _usedMap.setLockAt(true,new Vector2(position.x + j, position.y + k));
                }
            }
        }

        private Vector2[] getBoundaryPositions()
        {
            List<Vector2> poses = new List<Vector2>();
            for (int i = 0; i < _usedMap.columnsCount; i++)
            {
                for (int j = 0; j < _usedMap.rowsCount; j++)
                {
                    // For example, a 4 by 3 map yields 10 edge positions: all 12 cells except the
                    // inner cells (1,1) and (2,1).
                    if (i == 0
                        || j == 0
                        || i == _usedMap.columnsCount - 1
                        || j == _usedMap.rowsCount - 1)
                    {
                        poses.Add(new Vector2(i, j));
                    }
                }
            }
            return poses.ToArray();
        }

        public BlockMapElement GetElement(List<Vector2> positions)
        {
            // Returns the first blocker that drew a sprite on any of the given positions, or null.
            foreach (var item in mapBlockers)
            {
                if (item.isOnPosition(positions))
                {
                    return item;
                }
            }
            return null;
        }
        
        public BlockMapElement addBlockElements(Vector2[] positions, bool rotated=false, Sprite visual=null,CrystalRotation crystalRotation=CrystalRotation.Up)
        {
            if (!inited)
            {
                init();
            }

            // Names use the current list count, so they can repeat after removals.
            var go = new GameObject("Blocker" + mapBlockers.Count);
            go.transform.SetParent(_layer.transform);
            go.transform.position = Vector3.zero;
            var element = go.AddComponent<BlockMapElement>();
            // A given visual overrides rotation, so decors ignore rotated and crystalRotation.
            if (visual == null)
            {
                Sprite spriteToUse = DecideSpriteToUse(rotated, crystalRotation);

                element.init(positions, _settings.sortOrderForBlocker, _usedMap, spriteToUse, _settings.usedMaterial);
            }
            else
            {
                element.init(positions, _settings.sortOrderForBlocker, _usedMap, visual, _settings.usedMaterial);
            }
            mapBlockers.Add(element);
            return element;
        }

        private Sprite DecideSpriteToUse(bool rotated, CrystalRotation crystalRotation)
        {
            // rotated only matters for Up and for unlisted values. Down always uses the rotated
            // sprite, and Right and Left take the sprites with the opposite side in their names.
            switch (crystalRotation) {
	            case CrystalRotation.Down:
		            return _settings.spriteForBlocker_Rotated;

	            case CrystalRotation.Up:
		            if (rotated) {
			            return _settings.spriteForBlocker_Rotated;
		            }

		            return _settings.spriteForBlocker;

	            case CrystalRotation.Right:
		            return _settings.SpriteForBlocker_RotatedLeft;

	            case CrystalRotation.Left:
		            return _settings.SpriteForBlocker_RotatedRight;

	            default:
		            if (rotated) {
			            return _settings.spriteForBlocker_Rotated;
		            }

		            return _settings.spriteForBlocker;
            }
        }

        public void removeBlockElement(List<Vector2> positions)
        {
            var element = GetElement(positions);
            if (element != null)
            {
                // element.destroy unlocks and destroys the sprites, and the element's own
                // GameObject is destroyed here. Positions that match no blocker do nothing.
                element.destroy();
                mapBlockers.Remove(element);
                Object.Destroy(element.gameObject);
            }
        }
    }
}
