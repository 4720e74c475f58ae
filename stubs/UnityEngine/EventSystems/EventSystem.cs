// Stand-in for Unity (UnityEngine.EventSystems): UIBehaviour, EventSystem (selection, pointer raycasts) and EventTrigger.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        protected override void OnEnable()
        {
            if (current == null)
                current = this;
        }

        protected override void OnDisable()
        {
            if (current == this)
                current = null;
        }

        /// <summary>
        /// Only the reference is stored; Unity also sends OnDeselect to the old object and OnSelect
        /// to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        public bool IsPointerOverGameObject()
        {
            var hits = new List<RaycastResult>();
            // A fresh raycast at Input.mousePosition decides the answer here; Unity asks the
            // current input module about the last pointer it handled.
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
            return hits.Count > 0;
        }

        /// <summary>
        /// The active raycast-target Graphics, and active objects with pointer handlers, under the enabled canvases,
        /// whose rect holds the point and whose CanvasGroups block raycasts; topmost (last in hierarchy order) first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var canvases = Canvas.all.FindAll(c => c.transform.parentT?.GetComponentInParent<Canvas>() == null);
            if (canvases.Count > 1)
                canvases.Sort((a, b) => CompareOrder(a.transform, b.transform));
            var hits = new List<GameObject>();
            foreach (var canvas in canvases)
                Collect(canvas.transform, eventData.position, hits);
            for (int i = 0; i < hits.Count; i++)
                raycastResults.Add(new RaycastResult { gameObject = hits[hits.Count - 1 - i], index = i, screenPosition = eventData.position });
        }

        /// <summary>The places from the root down: among the scene's objects, then among each parent's children.</summary>
        static List<int> Path(Transform t)
        {
            var path = new List<int>();
            for (; t.parentT != null; t = t.parentT)
                path.Insert(0, t.parentT.children.IndexOf(t));
            path.Insert(0, Loop.gameObjects.IndexOf(t.gameObject));
            return path;
        }

        static int CompareOrder(Transform a, Transform b)
        {
            List<int> pa = Path(a), pb = Path(b);
            for (int i = 0; i < Math.Min(pa.Count, pb.Count); i++)
                if (pa[i] != pb[i])
                    return pa[i].CompareTo(pb[i]);
            return pa.Count.CompareTo(pb.Count);
        }

        /// <summary>The hits at and below t in hierarchy order (depth first); inactive objects and those under a
        /// CanvasGroup that lets rays through are left out with what they hold. Only UI objects (RectTransforms) are looked at.</summary>
        static void Collect(Transform t, Vector2 point, List<GameObject> hits)
        {
            var go = t.gameObject;
            if (!go.active || go.dying || go.destroyed)
                return;
            if (t is RectTransform rt)
            {
                bool target = false;
                foreach (var c in go.components)
                {
                    if (c is CanvasGroup group && group.enabled && !group.blocksRaycasts)
                        return;
                    if (!target && c is MonoBehaviour b && b.isActiveAndEnabled)
                        target = b is UI.Graphic g ? g.raycastTarget : b is IEventSystemHandler;
                }
                if (target && WorldRect(rt).Contains(point))
                    hits.Add(go);
            }
            foreach (var child in t.children)
                Collect(child, point, hits);
        }

        /// <summary>The rect in world space (rotation left out).</summary>
        internal static Rect WorldRect(RectTransform rt)
        {
            Rect r = rt.rect;
            Vector3 s = rt.lossyScale, p = rt.position;
            return new Rect(p.x + r.xMin * s.x, p.y + r.yMin * s.y, r.width * s.x, r.height * s.y);
        }
    }

    /// <summary>
    /// Only the five pointer types exist here; Unity's enum and EventTrigger go on to drag, drop,
    /// scroll, select, submit and cancel.
    /// </summary>
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;
        public List<Entry> triggers { get => m_Delegates ??= new List<Entry>(); set => m_Delegates = value; }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id && entry.callback != null)
                    entry.callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }
}
