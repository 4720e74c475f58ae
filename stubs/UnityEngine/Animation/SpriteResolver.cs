// Stand-in for Unity's 2D Animation package (UnityEngine.Experimental.U2D.Animation): SpriteResolver — keeps the chosen category and label.
namespace UnityEngine.Experimental.U2D.Animation
{
    public class SpriteResolver : MonoBehaviour
    {
        string category, label;
        public void SetCategoryAndLabel(string category, string label) { this.category = category; this.label = label; }
    }
}
