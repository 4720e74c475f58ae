/*
 * Holds one overlay's tile sprites, laid out as a diamond of cells around a center, plus its
 * optional pointer icons. CreateDiamond lays out pooled tiles through CreateSingleAt and records
 * the center and radius for IsInside. CreatePointer adds an icon that shows text on hover. SetShow
 * and Update decide for each tile whether it is drawn, based on the map cell under it. Clear
 * returns the tiles to the pool and destroys the pointers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalvaTor.HellArchitect.Map.Overlays
{
    [System.Serializable]
    public class OverlayTilesGroup
    {
        public List<SpriteRenderer> Pointers;
        public List<SpriteRenderer> Tiles;

        public string overlayName = "MapOverlay";
        internal object onLegendChangedPosition;

        private Vector2 center;
        private int radius;

        /// <summary>
        /// Holds the last value passed to SetShow.
        /// </summary>
        internal bool Show { get; private set; }

        public void SetShow(bool show)
        {
            var mapInfo = GlobalDataContainer.It.mapInfo;
            Show = show;
            if (show)
            {
                // A tile is drawn only over a dug cell or over ground that cannot be dug; tiles
                // with no tile info keep their current state.
                for (int i = 0; i < Tiles.Count; i++)
                {
                    if (Tiles[i] == null)
                    {
                        continue;
                    }
                    var info = mapInfo.map.getTileInfo(Tiles[i].transform.position);
                    if (info == null)
                    {
                        continue;
                    }
                    if (info.cellInfo.digged)
                    {
                        Tiles[i].enabled = true;
                    }
                    else if (info.cellInfo.groundType.isDiggable() == false)
                    {
                        Tiles[i].enabled = true;
                    }
                    else
                    {
                        Tiles[i].enabled = false;
                    }
                }
            }
            else
            {
                // Hiding disables every tile without looking at the map.
                foreach (SpriteRenderer item in Tiles)
                {
                    if (item != null)
                    {
                        item.enabled = false;
                    }
                }
            }

            // Pointers are toggled by activating or deactivating their objects, which also
            // switches their colliders.
            if (Pointers != null)
            {
                foreach (var item in Pointers)
                {
                    if (item != null)
                    {
                        item.gameObject.SetActive(show);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the dug-or-undiggable rule to every tile again, e.g. after digging changes
        /// cells; it enables qualifying tiles whatever Show holds.
        /// </summary>
        public void Update()
        {
            var mapInfo = GlobalDataContainer.It.mapInfo;
            for (int i = 0; i < Tiles.Count; i++)
            {
                if (Tiles[i] == null)
                {
                    continue;
                }
                var info = mapInfo.map.getTileInfo(Tiles[i].transform.position);
                if (info == null)
                {
                    continue;
                }
                if ((info != null && info.cellInfo.digged) || (info != null && info.cellInfo.groundType.isDiggable() == false))
                {
                    Tiles[i].enabled = true;
                }
                else
                {
                    Tiles[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// Replaces any earlier pointer list with one new icon. The icon is at half scale with
        /// sorting order 2000, above the tiles, and carries an OverlayPointer for hover text and a
        /// circle collider for the cursor to hit.
        /// </summary>
        public void CreatePointer(Sprite pointer, Vector3 pointerPos, CharacterModifier pointerModifier, DevilObject devil, string constructionName, Transform t, int layer)
        {
            Pointers = new List<SpriteRenderer>();

            GameObject createdPointer = new GameObject("OverlayPointer");

            createdPointer.transform.SetParent(t);
            createdPointer.transform.SetAsLastSibling();
            createdPointer.transform.position = pointerPos;


            var pointerRenderer = createdPointer.AddComponent<SpriteRenderer>();
            pointerRenderer.sprite = pointer;
            pointerRenderer.color = new Color(1, 1, 1, 1);
            pointerRenderer.sortingOrder = 2000;
            pointerRenderer.gameObject.layer = layer;
            pointerRenderer.transform.localScale = Vector2.one * 0.5f;

            var signal = pointerRenderer.gameObject.AddComponent<OverlayPointer>();
            signal.nameLocalized = GetPointerLocalizedHeader(constructionName, pointerModifier, devil);
            signal.descriptionLocalized = GetPointerLocalizedDescription(constructionName, pointerModifier, devil);
            pointerRenderer.gameObject.AddComponent<CircleCollider2D>();
            Pointers.Add(pointerRenderer);
        }

        /// <summary>
        /// A devil takes precedence; otherwise the modifier's name text is used whether or not a
        /// construction name is given, and a null modifier gives null.
        /// </summary>
        private static ObjectLocalizedText GetPointerLocalizedHeader(string constructionName, CharacterModifier modifier, DevilObject devil)
        {
            if(devil != null) {
                return devil.construct.DevilGenericName;
            }
            
            if (string.IsNullOrEmpty(constructionName))
            {
                return modifier?.modifierNameText;
            }

            return modifier?.modifierNameText;
        }

        /// <summary>
        /// Uses the same precedence as the header, picking the devil's or the modifier's
        /// description text.
        /// </summary>
        private static ObjectLocalizedText GetPointerLocalizedDescription(string constructionName, CharacterModifier modifier, DevilObject devil)
        {
            if(devil != null) {
                return devil.construct.DevilDescText;
            }

            if (string.IsNullOrEmpty(constructionName))
            {
                return modifier?.modifierDescriptionText;
            }

            return modifier?.modifierDescriptionText;
        }

        /// <summary>
        /// Refreshes and joins the devil's texts, or builds an aura line from the modifier,
        /// prefixed by the construction name when one is given.
        /// </summary>
        private static string GetPointerTooltip(string constructionName, CharacterModifier modifier, DevilObject devil)
        {
            if(devil != null) {
                devil.construct.DevilGenericName.updateText();
                devil.construct.DevilDescText.updateText();
                return $"{devil.construct.DevilGenericName.getText()} - {devil.construct.DevilDescText.getText()}";
            }

            if (string.IsNullOrEmpty(constructionName))
            {
                return $"Emmits aura \"{modifier.modifierNameText.getText()}\"\n{modifier.getDesc()}";
            }

            return $"{constructionName} - emmits aura \"{modifier?.modifierNameText.getText()}\"\n{modifier?.getDesc()}";
        }

        /// <summary>
        /// Lays out cells within Manhattan distance r of the start. For example, r 2 at (5,5) walks
        /// x 3..7 with column half-heights 0,1,2,1,0, giving 1+3+5+3+1 = 13 tiles. r and startPos.x
        /// are truncated to integers; startPos.y is not.
        /// </summary>
        public void CreateDiamond(float r, Sprite overlaySprite, Transform t, Vector2 startPos, int layer)
        {
            this.radius = (int)r;
            this.center = startPos;
            int edge = 0;
            int size = (int)r;
            Tiles = new List<SpriteRenderer>();
            for (int x = (int)startPos.x - size; x <= (int)startPos.x + size; x++)
            {
                int range = size - Mathf.Abs(edge - size);
                float st = startPos.y - range;
                float en = startPos.y + range;
                for (float y = st; y <= en; y++)
                {
                    CreateSingleAt(t, new Vector2(x, y), overlaySprite, layer);
                }
                edge++;
            }
        }

        /// <summary>
        /// Takes a tile from the pool built from the lights controller's prefab and centers it in
        /// the cell with a half-unit offset. It makes the tile nearly transparent at alpha 0.05 and
        /// sorts it by the lights controller's order; Tiles must already exist.
        /// </summary>
        public void CreateSingleAt(Transform parent, Vector2 p, Sprite s, int layer)
        {
            GameObject pref = ObjectsPoolManager.CreatePooled(GlobalDataContainer.It.lightsController.OverlayTilePrefab.gameObject);
            SpriteRenderer REND = pref.GetComponentCached<SpriteRenderer>();
            var t = pref.transform;
            t.SetParent(parent);
            pref.layer = layer;
            t.position = p + new Vector2(0.5f, 0.5f);
            REND.enabled = true;
            var c = REND.color;
            c.a = 0.05f;
            REND.color = c;
            REND.sprite = s;
            REND.sortingOrder = GlobalDataContainer.It.lightsController.sortingOrder;

            Tiles.Add(REND);
        }

        /// <summary>
        /// Tiles go back to the pool, while pointers are destroyed, since pointers are created with
        /// new GameObject rather than taken from the pool.
        /// </summary>
        public void Clear()
        {
            foreach (var pointer in Tiles)
            {
                ObjectsPoolManager.DestroyPooled(pointer.gameObject);
            }
            Tiles.Clear();

            if (Pointers != null)
            {
                foreach (var pointer in Pointers)
                {
                    GameObject.Destroy(pointer.gameObject);
                }
                Pointers.Clear();
            }
        }

        /// <summary>
        /// A Manhattan test matching CreateDiamond's shape; each axis distance is truncated first,
        /// e.g. center (5,5) and point (6.9,5) give 1, which is inside for radius 1.
        /// </summary>
        public bool IsInside(Vector2 pos)
        {
            int distanceX = (int)Mathf.Abs(center.x - pos.x);
            int distanceY = (int)Mathf.Abs(center.y - pos.y);

            return (distanceX + distanceY) <= radius;
        }

        public void UpdateOverlaySize(float newLightPower)
        {
        }
    }
}
