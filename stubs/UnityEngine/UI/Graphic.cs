// Stand-in for Unity (UnityEngine.UI): Graphic, MaskableGraphic, Image, RawImage, Text — hold their values, draw nothing.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [System.NonSerialized] Coroutine fade;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        /// <summary>As in Unity, a Graphic without its own material shares the one default material.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;
                if (s_DefaultMaterial == null)
                    s_DefaultMaterial = new Material((Shader)null);
                return s_DefaultMaterial;
            }
            set => m_Material = value;
        }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();

        public virtual void SetNativeSize() { }

        /// <summary>Fades the colour's alpha to <paramref name="alpha"/> over the duration, or at once when it is 0.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (fade != null)
                StopCoroutine(fade);
            if (duration <= 0f || !isActiveAndEnabled)
            {
                // Unlike Unity, whose CrossFadeAlpha fades the CanvasRenderer's alpha and leaves
                // color untouched, this stub writes the alpha into color itself, here at once and
                // in Fade over time.
                color = new Color(color.r, color.g, color.b, alpha);
                return;
            }
            fade = StartCoroutine(Fade(alpha, duration, ignoreTimeScale));
        }

        IEnumerator Fade(float alpha, float duration, bool ignoreTimeScale)
        {
            float from = color.a;
            for (float t = 0f; t < duration; )
            {
                yield return null;
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                color = new Color(color.r, color.g, color.b, Mathf.Lerp(from, alpha, t / duration));
            }
            fade = null;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public bool preserveAspect { get; set; }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public override void SetNativeSize()
        {
            if (sprite == null)
                return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // Unity divides the sprite's rect by its pixels per unit relative to the canvas's
            // reference pixels per unit; this stub takes the rect's pixel size as it is.
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
