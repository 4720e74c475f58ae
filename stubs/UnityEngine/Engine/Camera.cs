// Stand-in for Unity (UnityEngine): Camera, Canvas, CanvasGroup — a 2D orthographic camera's maths, nothing drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        /// <summary>The first enabled camera (the stand-in has no tags to mark a "MainCamera").</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        public void Render() { }

        Vector2 HalfView => new Vector2(orthographicSize * pixelWidth / pixelHeight, orthographicSize);

        /// <summary>Screen pixels (z = distance in front of the camera) to world space.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector2 half = HalfView;
            var local = new Vector3((p.x / pixelWidth * 2f - 1f) * half.x, (p.y / pixelHeight * 2f - 1f) * half.y, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
    }

    public sealed class Canvas : Behaviour
    {
        /// <summary>The enabled canvases: the EventSystem raycasts the UI under them.</summary>
        internal static readonly System.Collections.Generic.List<Canvas> all = new System.Collections.Generic.List<Canvas>();

        public static void ForceUpdateCanvases() { }

        void OnEnable() => all.Add(this);
        void OnDisable() => all.Remove(this);
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
