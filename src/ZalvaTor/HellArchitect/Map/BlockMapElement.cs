/*
 * Draws and locks one blocker's cells. init creates and locks a sprite child for each listed
 * position that is not already locked. RefreshVisibility shows or hides those sprites from each
 * tile's dug and construction state, and destroy unlocks and removes them. Sprites are matched to
 * cells by their exact world position.
 */
using System.Collections.Generic;
using UnityEngine;
namespace ZalvaTor.HellArchitect.Map
{
    public class BlockMapElement : BaseComponentCacheBehaviour
	{
        private List<SpriteRenderer> spriteElements = new List<SpriteRenderer>();
        MapGrid map;
        Sprite usedSprite;
        private int order = 0;
        private Vector2[] positions;

        public void init(Vector2[] p, int sortingOrder, MapGrid usedMap, Sprite s,Material m)
        {
            usedSprite = s;
            order = sortingOrder;
            spriteElements.Clear();
            map = usedMap;
            positions = p;
            foreach (var item in positions)
            {
                // Positions that are already locked, including repeats in the list, get no sprite.
                // This element therefore neither draws them nor later unlocks them.
                if (!map.isLockedAt(item))
                {
                    map.setLockAt(true, item);
                    var go = createElement(item);
                    go.sharedMaterial = m;
                    spriteElements.Add(go);
                }

                // A sprite on a cell that already holds a construction starts hidden.
                var infoDyn=map.getTileInfo(item);
                if (infoDyn!=null && infoDyn.cellInfo!=null && map.getTileInfo(item).cellInfo.hasConstruction())
                {
                    setElementAt(item, false);
                }
            }
        }

        public void RefreshVisibility()
        {
             foreach (var item in positions)
            {
                var infoDyn=map.getTileInfo(item);
                if (infoDyn!=null && infoDyn.cellInfo!=null)
                {
                    // Undug cells show their sprite and dug cells with a construction hide it. Dug
                    // cells without a construction keep their current state.
                    if (!infoDyn.cellInfo.digged)
                    {
                        setElementAt(item, true);
                    }
                    else if(infoDyn.cellInfo.hasConstruction())
                    {
                        setElementAt(item, false);
                    }
                }
            }
        }

        SpriteRenderer createElement(Vector2 pos)
        {
            GameObject go = new GameObject("BlockMapElement");
            var t = go.transform;
            t.SetParent(transformCached);
            t.position = pos;
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = usedSprite;
            sr.sortingOrder = order;
            return sr;
        }

        public void setElementAt(Vector2 position, bool visible)
        {
            foreach (var item in spriteElements)
            {
                // The comparison is exact. The Vector2 is widened with z 0, which matches the z of
                // sprites made by createElement.
                if (item.transform.position.Equals(position))
                {
                    item.enabled = visible;
                }
            }
        }

        public void destroy()
        {
            foreach (var item in spriteElements)
            {
                // Only cells this element locked itself are unlocked. The element's own GameObject
                // is left for the caller to destroy.
                map.setLockAt(false, item.transform.position);
                Destroy(item.gameObject);
            }
        }

        public bool isOnPosition(List<Vector2> positions)
        {
            foreach (var p in positions)
            {
                foreach (var sprite in spriteElements)
                {
                    if (sprite.transform.position.Equals(p))
                    {
                        return true;
                    }
                }
            }
            return false;


        }
    }
}
