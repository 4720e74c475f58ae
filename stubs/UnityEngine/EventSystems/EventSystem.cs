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

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        public bool IsPointerOverGameObject()
        {
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
            return hits.Count > 0;
        }

        /// <summary>
        /// The active raycast-target Graphics, and active objects with pointer handlers, whose rect holds the point
        /// and whose CanvasGroups block raycasts; topmost (last in hierarchy order) first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<GameObject>();
            foreach (var b in FindObjectsOfType<MonoBehaviour>())
            {
                bool target = b is UI.Graphic g ? g.raycastTarget : b is IEventSystemHandler;
                if (target && b.isActiveAndEnabled && !hits.Contains(b.gameObject) && b.transform is RectTransform rt
                    && WorldRect(rt).Contains(eventData.position) && BlocksRaycasts(rt))
                    hits.Add(b.gameObject);
            }
            hits.Sort((a, b) => CompareOrder(b.transform, a.transform));
            for (int i = 0; i < hits.Count; i++)
                raycastResults.Add(new RaycastResult { gameObject = hits[i], index = i, screenPosition = eventData.position });
        }

        /// <summary>The rect in world space (rotation left out).</summary>
        internal static Rect WorldRect(RectTransform rt)
        {
            Rect r = rt.rect;
            Vector3 s = rt.lossyScale, p = rt.position;
            return new Rect(p.x + r.xMin * s.x, p.y + r.yMin * s.y, r.width * s.x, r.height * s.y);
        }

        static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts)
                    return false;
            }
            return true;
        }

        static List<int> Path(Transform t)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent)
                path.Insert(0, t.GetSiblingIndex());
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
    }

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
