// Stand-in for Unity (UnityEngine.EventSystems): event data and the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped in this stub; Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        /// <summary>
        /// Only a few of Unity's PointerEventData members are here; delta, pressPosition,
        /// pointerId, hovered and the raycast results, among others, are not.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public bool useDragThreshold { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int index;
        public Vector2 screenPosition;
    }

    /// <summary>Sends an event to the enabled handlers on an object, as Unity's ExecuteEvents does.</summary>
    internal static class ExecuteEvents
    {
        static bool Handles<T>(T handler) => handler is not Behaviour b || b.isActiveAndEnabled;

        public static bool Execute<T>(GameObject target, PointerEventData data, System.Action<T, PointerEventData> call)
        {
            if (target == null)
                return false;
            bool any = false;
            foreach (T handler in target.GetComponents<T>())
            {
                if (!Handles(handler))
                    continue;
                any = true;
                try { call(handler, data); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
            return any;
        }

        /// <summary>The object itself or the nearest parent with an enabled handler of T.</summary>
        public static GameObject GetEventHandler<T>(GameObject target)
        {
            for (Transform t = target == null ? null : target.transform; t != null; t = t.parent)
                foreach (T handler in t.gameObject.GetComponents<T>())
                    if (Handles(handler))
                        return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject target, PointerEventData data, System.Action<T, PointerEventData> call)
        {
            GameObject handler = GetEventHandler<T>(target);
            Execute(handler, data, call);
            return handler;
        }
    }
}
