// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): UILineRenderer, holding its points and thickness; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        [SerializeField] Vector2[] m_points;

        public float lineThickness = 2f;

        public Vector2[] Points { get => m_points; set => m_points = value; }
    }
}
