// Stand-in for Unity (UnityEngine.UI): ScrollRect — normalized scroll position over content and viewport rects, linked scrollbars.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates Unity's ScrollRect. The scroll position is read and set as a 0 to 1 share of the
    /// content hidden outside the viewport, computed from world rects of both. Linked scrollbars
    /// feed that position in and get their handle size and value back, in Rebuild at PostLayout and
    /// in LateUpdate whenever a rect changed; LateUpdate also raises onValueChanged.
    /// </summary>
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    /// <summary>
    /// Unlike Unity's ScrollRect, this stub has no drag or scroll-wheel handlers and no movement
    /// type, inertia or elasticity, so content moves only through the position setters or linked
    /// scrollbars.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [NonSerialized] Rect viewBounds, contentBounds, prevViewBounds, prevContentBounds;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        RectTransform viewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        public Scrollbar horizontalScrollbar
        {
            get => m_HorizontalScrollbar;
            set { Unlink(m_HorizontalScrollbar, SetHorizontalNormalizedPosition); m_HorizontalScrollbar = value; Link(value, SetHorizontalNormalizedPosition); }
        }

        public Scrollbar verticalScrollbar
        {
            get => m_VerticalScrollbar;
            set { Unlink(m_VerticalScrollbar, SetVerticalNormalizedPosition); m_VerticalScrollbar = value; Link(value, SetVerticalNormalizedPosition); }
        }

        void Link(Scrollbar bar, UnityAction<float> call) { if (bar != null && isActiveAndEnabled) bar.onValueChanged.AddListener(call); }
        void Unlink(Scrollbar bar, UnityAction<float> call) { if (bar != null) bar.onValueChanged.RemoveListener(call); }

        protected override void OnEnable()
        {
            base.OnEnable();
            Link(m_HorizontalScrollbar, SetHorizontalNormalizedPosition);
            Link(m_VerticalScrollbar, SetVerticalNormalizedPosition);
        }

        protected override void OnDisable()
        {
            Unlink(m_HorizontalScrollbar, SetHorizontalNormalizedPosition);
            Unlink(m_VerticalScrollbar, SetVerticalNormalizedPosition);
            base.OnDisable();
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public float horizontalNormalizedPosition { get => GetNormalizedPosition(0); set => SetNormalizedPosition(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalizedPosition(1); set => SetNormalizedPosition(value, 1); }
        void SetHorizontalNormalizedPosition(float value) => SetNormalizedPosition(value, 0);
        void SetVerticalNormalizedPosition(float value) => SetNormalizedPosition(value, 1);

        /// <summary>0 when the content's bottom (left) edge shows, 1 at its top (right) edge.</summary>
        float GetNormalizedPosition(int axis)
        {
            UpdateBounds();
            float viewMin = viewBounds.min[axis], contentMin = contentBounds.min[axis];
            float hidden = contentBounds.size[axis] - viewBounds.size[axis];
            if (hidden <= 0f)
                return viewMin > contentMin ? 1f : 0f;
            return (viewMin - contentMin) / hidden;
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
                return;
            UpdateBounds();
            float hidden = contentBounds.size[axis] - viewBounds.size[axis];
            float shift = viewBounds.min[axis] - value * hidden - contentBounds.min[axis];
            if (Mathf.Abs(shift) <= 0.01f)
                return;
            // This stub shifts the content's world position, while Unity writes its localPosition.
            Vector3 position = m_Content.position;
            position[axis] += shift;
            m_Content.position = position;
            UpdateBounds();
        }

        /// <summary>World rects of view and content; content smaller than the view is widened to it about its pivot, as Unity does.</summary>
        void UpdateBounds()
        {
            viewBounds = EventSystem.WorldRect(viewRect);
            if (m_Content == null)
            {
                contentBounds = default;
                return;
            }
            Rect c = EventSystem.WorldRect(m_Content);
            Vector2 excess = viewBounds.size - c.size;
            if (excess.x > 0f) { c.xMin -= excess.x * m_Content.pivot.x; c.width = viewBounds.width; }
            if (excess.y > 0f) { c.yMin -= excess.y * m_Content.pivot.y; c.height = viewBounds.height; }
            contentBounds = c;
        }

        /// <summary>Scrollbar handles show the visible share of the content; their values follow the scroll position.</summary>
        void UpdateScrollbars()
        {
            if (m_HorizontalScrollbar)
            {
                m_HorizontalScrollbar.size = contentBounds.width > 0f ? Mathf.Clamp01(viewBounds.width / contentBounds.width) : 1f;
                m_HorizontalScrollbar.value = horizontalNormalizedPosition;
            }
            if (m_VerticalScrollbar)
            {
                m_VerticalScrollbar.size = contentBounds.height > 0f ? Mathf.Clamp01(viewBounds.height / contentBounds.height) : 1f;
                m_VerticalScrollbar.value = verticalNormalizedPosition;
            }
        }

        public virtual void Rebuild(CanvasUpdate executing)
        {
            if (executing != CanvasUpdate.PostLayout)
                return;
            UpdateBounds();
            UpdateScrollbars();
            prevViewBounds = viewBounds;
            prevContentBounds = contentBounds;
        }

        /// <summary>When view or content moved or resized, updates the scrollbars and raises onValueChanged.</summary>
        protected virtual void LateUpdate()
        {
            if (!m_Content)
                return;
            UpdateBounds();
            if (viewBounds == prevViewBounds && contentBounds == prevContentBounds)
                return;
            UpdateScrollbars();
            m_OnValueChanged.Invoke(normalizedPosition);
            prevViewBounds = viewBounds;
            prevContentBounds = contentBounds;
        }
    }
}
