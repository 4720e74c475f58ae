// Stand-in for Unity (UnityEngine.Tilemaps, UnityEngine): Grid, GridLayout, GridInformation, Tilemap, TileBase, TileData — cells kept in memory, nothing drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    /// <summary>A rectangular cell layout on the transform's position, rotation and scale.</summary>
    public class GridLayout : Behaviour
    {
        public Vector3 cellSize => LayoutCellSize;
        internal virtual Vector3 LayoutCellSize => new Vector3(1f, 1f, 0f);

        /// <summary>
        /// Only a plain rectangular mapping is done here: position, rotation, lossy scale and cell
        /// size; Unity's GridLayout also applies the cell gap, cell layout and cell swizzle.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position), s = transform.lossyScale, c = cellSize;
            return new Vector3Int(Mathf.FloorToInt(local.x / s.x / c.x), Mathf.FloorToInt(local.y / s.y / c.y), Mathf.FloorToInt(local.z / s.z / (c.z == 0f ? 1f : c.z)));
        }

    }

    public sealed class Grid : GridLayout
    {
        public new Vector3 cellSize { get; set; } = new Vector3(1f, 1f, 0f);
        internal override Vector3 LayoutCellSize => cellSize;
    }

    public class GridInformation : MonoBehaviour
    {
    }
}

namespace UnityEngine.Tilemaps
{
    [Flags]
    public enum TileFlags { None = 0, LockColor = 1, LockTransform = 2, LockAll = 3, InstantiateGameObjectRuntimeOnly = 4 }

    public struct TileData
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
        public Matrix4x4 transform { get; set; }
        public GameObject gameObject { get; set; }
        public TileFlags flags { get; set; }
    }

    public abstract class TileBase : ScriptableObject
    {
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }
    }

    /// <summary>The tilemap as a tile sees it while giving its data.</summary>
    public class ITilemap
    {
        internal readonly Tilemap map;
        internal ITilemap(Tilemap map) { this.map = map; }
    }

    public sealed class TilemapRenderer : Renderer
    {
    }

    /// <summary>
    /// Tiles by cell. Setting a tile takes its data (sprite, colour, transform, flags, GameObject, which is
    /// instantiated at the cell's centre); a refresh takes it again, colour and transform only where the
    /// tile locks them, since SetColor and SetTransformMatrix may change unlocked ones.
    /// </summary>
    public sealed class Tilemap : GridLayout
    {
        sealed class Cell
        {
            public TileBase tile;
            public Sprite sprite;
            public Color color = Color.white;
            public Matrix4x4 matrix = Matrix4x4.identity;
            public TileFlags flags;
            public GameObject prefab, instance;
        }

        readonly Dictionary<Vector3Int, Cell> cells = new Dictionary<Vector3Int, Cell>();
        ITilemap view;

        internal override Vector3 LayoutCellSize => GetComponentInParent<Grid>() is Grid g && g != null ? g.cellSize : base.LayoutCellSize;

        public TileBase GetTile(Vector3Int position) => cells.TryGetValue(position, out Cell c) ? c.tile : null;
        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (cells.TryGetValue(position, out Cell old)) { Remove(old); cells.Remove(position); }
            if (tile == null) return;
            cells[position] = new Cell { tile = tile };
            Refresh(position, true);
        }

        public void RefreshTile(Vector3Int position) => Refresh(position, false);

        public void RefreshAllTiles()
        {
            foreach (Vector3Int p in new List<Vector3Int>(cells.Keys)) Refresh(p, false);
        }

        public void ClearAllTiles()
        {
            foreach (Cell c in cells.Values) Remove(c);
            cells.Clear();
        }

        public void SetTileFlags(Vector3Int position, TileFlags flags) { if (cells.TryGetValue(position, out Cell c)) c.flags = flags; }
        public void SetColor(Vector3Int position, Color color) { if (cells.TryGetValue(position, out Cell c) && (c.flags & TileFlags.LockColor) == 0) c.color = color; }
        public void SetTransformMatrix(Vector3Int position, Matrix4x4 matrix) { if (cells.TryGetValue(position, out Cell c) && (c.flags & TileFlags.LockTransform) == 0) c.matrix = matrix; }

        void Refresh(Vector3Int position, bool placed)
        {
            if (!cells.TryGetValue(position, out Cell c)) return;
            var data = new TileData { color = Color.white, transform = Matrix4x4.identity };
            c.tile.GetTileData(position, view ??= new ITilemap(this), ref data);
            c.sprite = data.sprite;
            c.flags = data.flags;
            if (placed || (data.flags & TileFlags.LockColor) != 0) c.color = data.color;
            if (placed || (data.flags & TileFlags.LockTransform) != 0) c.matrix = data.transform;
            if (data.gameObject == c.prefab) return;
            Remove(c);
            c.prefab = data.gameObject;
            if (c.prefab == null) return;
            c.instance = Instantiate(c.prefab, transform);
            c.instance.transform.localPosition = Vector3.Scale(position, cellSize) + cellSize / 2f;
        }

        static void Remove(Cell c)
        {
            if (c.instance != null) Destroy(c.instance);
            c.instance = null;
            c.prefab = null;
        }
    }
}
