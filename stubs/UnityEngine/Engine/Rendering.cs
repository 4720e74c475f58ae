// Stand-in for Unity (UnityEngine): Renderer, SpriteRenderer, Sprite, Material, Shader, Font, SortingLayer, Gizmos — data holders, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        bool instanced;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = SortingLayer.NameToID(value); }
        public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get { if (!instanced && shared != null) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; } return shared; }
            set { shared = value; instanced = true; }
        }
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteTileMode { Continuous, Adaptive }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public sealed class SpriteRenderer : Renderer
    {
        Sprite current;
        public Sprite sprite
        {
            get => current;
            set { current = value; if (value != null && drawMode == SpriteDrawMode.Simple) size = value.bounds.size; }
        }
        public Color color { get; set; } = Color.white;
        public SpriteDrawMode drawMode { get; set; }
        public SpriteTileMode tileMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public Vector2 size { get; set; }
    }

    public enum SpriteMeshType { FullRect, Tight }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>Pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                return new Bounds((Vector2)(rect.size / 2f - pivot) / pixelsPerUnit, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
            => new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, border = border, name = texture != null ? texture.name : "" };
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Font : Object
    {
    }

    /// <summary>The project's sorting layers, in drawing order; "Default" has id 0.</summary>
    public static class SortingLayer
    {
        /// <summary>
        /// A fixed list stands for the project's layers, and a layer's id is its index, so NameToID
        /// and GetLayerValueFromName give the same number; in Unity ids are unique numbers apart
        /// from the drawing order value.
        /// </summary>
        static readonly string[] layers = { "Default", "Overlay", "HUD" };
        static int Index(string name) => System.Array.IndexOf(layers, name);
        public static int NameToID(string name) => Index(name) < 0 ? 0 : Index(name);
        public static string IDToName(int id) => id >= 0 && id < layers.Length ? layers[id] : "<unknown layer>";
        public static int GetLayerValueFromName(string name) => Index(name) < 0 ? 0 : Index(name);
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view when called from
        /// OnDrawGizmos.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
