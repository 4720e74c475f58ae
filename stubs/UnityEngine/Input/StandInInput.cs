// Stand-in for Unity (UnityEngine): StandInInput — the host's side of the keyboard and mouse; fed between frames, applied at the start of each frame, with the input module's drags and the mouse messages.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class StandInInput
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        static Vector2 pendingPosition;
        static float pendingScroll;
        static GameObject hovered, dragged, mouseOver;
        static Camera camera;
        static bool dragging;
        internal static Vector2 mousePosition, mouseDelta, scroll;

        static StandInInput() => StandIn.EarlyUpdate += Apply;

        /// <summary>Presses or releases a key; a key pressed and released before the next frame still counts as down for that frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                pending.Add(key);
                tapped.Add(key);
            }
            else
                pending.Remove(key);
        }

        /// <summary>0 left, 1 right, 2 middle.</summary>
        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static void SetMousePosition(Vector2 position) => pendingPosition = position;

        /// <summary>Wheel notches, positive away from the user; added up until the next frame.</summary>
        public static void AddScroll(float delta) => pendingScroll += delta;

        /// <summary>No key or button down, the mouse at the origin, nothing hovered.</summary>
        internal static void Reset()
        {
            pending.Clear();
            tapped.Clear();
            held = new HashSet<KeyCode>();
            previous = new HashSet<KeyCode>();
            pendingPosition = mousePosition = mouseDelta = scroll = Vector2.zero;
            pendingScroll = 0f;
            hovered = dragged = mouseOver = null;
            dragging = false;
        }

        internal static bool Held(KeyCode key) => held.Contains(key);
        internal static bool Down(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        internal static bool Up(KeyCode key) => !held.Contains(key) && previous.Contains(key);
        internal static bool AnyDown => !previous.IsSupersetOf(held);

        static void Apply()
        {
            previous = held;
            held = new HashSet<KeyCode>(pending);
            held.UnionWith(tapped);
            tapped.Clear();
            mouseDelta = pendingPosition - mousePosition;
            mousePosition = pendingPosition;
            scroll = new Vector2(0f, pendingScroll);
            pendingScroll = 0f;
            InputSystem.InputAction.UpdateEnabled();
            Drag();
            MouseMessages();
        }

        /// <summary>
        /// The input module's drags with the left button: a press over UI makes the drag handler there (or above it) the
        /// dragged object; moving with the button held begins the drag and goes on with it; the release drops it on the
        /// UI under the pointer and ends the drag.
        /// </summary>
        static void Drag()
        {
            var data = new PointerEventData(EventSystem.current)
            {
                position = mousePosition, button = PointerEventData.InputButton.Left, useDragThreshold = true, pointerDrag = dragged,
            };
            if (Down(KeyCode.Mouse0) && EventSystem.current != null)
            {
                var hits = new List<RaycastResult>();
                EventSystem.current.RaycastAll(data, hits);
                data.pointerDrag = dragged = hits.Count > 0 ? ExecuteEvents.GetEventHandler<IDragHandler>(hits[0].gameObject) : null;
                dragging = false;
                ExecuteEvents.Execute<IInitializePotentialDragHandler>(dragged, data, (h, d) => h.OnInitializePotentialDrag(d));
            }
            if (dragged == null)
                return;
            if (Held(KeyCode.Mouse0) && mouseDelta != Vector2.zero)
            {
                if (!dragging)
                    ExecuteEvents.Execute<IBeginDragHandler>(dragged, data, (h, d) => h.OnBeginDrag(d));
                dragging = true;
                ExecuteEvents.Execute<IDragHandler>(dragged, data, (h, d) => h.OnDrag(d));
            }
            else if (!Held(KeyCode.Mouse0))
            {
                if (dragging && EventSystem.current != null)
                {
                    var hits = new List<RaycastResult>();
                    EventSystem.current.RaycastAll(data, hits);
                    if (hits.Count > 0)
                        ExecuteEvents.ExecuteHierarchy<IDropHandler>(hits[0].gameObject, data, (h, d) => h.OnDrop(d));
                    ExecuteEvents.Execute<IEndDragHandler>(dragged, data, (h, d) => h.OnEndDrag(d));
                }
                dragged = null;
                dragging = false;
            }
        }

        /// <summary>OnMouseEnter and OnMouseExit to the scripts on the 2D collider under the pointer, seen through the main camera.</summary>
        static void MouseMessages()
        {
            if (camera == null || !camera.isActiveAndEnabled)
                camera = Camera.main;
            var over = camera != null ? Collider2D.At(camera.ScreenToWorldPoint(mousePosition))?.gameObject : null;
            if (over == mouseOver)
                return;
            Send(mouseOver, m => m.OnMouseExit);
            mouseOver = over;
            Send(over, m => m.OnMouseEnter);
        }

        static void Send(GameObject target, System.Func<Messages, System.Reflection.MethodInfo> message)
        {
            if (target == null)
                return;
            foreach (var b in target.GetComponents<MonoBehaviour>())
                if (b.isActiveAndEnabled)
                    Loop.Call(b, message(b.M));
        }

        /// <summary>
        /// A left click on the object's centre, as Unity's EventSystem sends it: pointer exit to what was hovered
        /// and enter to the object and its parents, then down to the first handler up the hierarchy, up to that
        /// pressed object, and click when the object's click handler is that same object. Inactive objects get nothing.
        /// </summary>
        public static void Click(GameObject target)
        {
            if (!target.activeInHierarchy)
                return;
            var rect = target.transform is RectTransform rt ? EventSystem.WorldRect(rt) : default;
            var data = new PointerEventData(EventSystem.current)
            {
                position = rect.center, button = PointerEventData.InputButton.Left, clickCount = 1, useDragThreshold = true,
            };
            Hover(target, data);
            GameObject press = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d))
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = press;
            ExecuteEvents.Execute<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp(d));
            if (press != null && press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target))
                ExecuteEvents.Execute<IPointerClickHandler>(press, data, (h, d) => h.OnPointerClick(d));
            data.pointerPress = null;
        }

        /// <summary>The pointer comes to rest on the object's centre (null: on no UI object), as Unity's EventSystem sends it.</summary>
        public static void Hover(GameObject target)
        {
            var rect = target != null && target.transform is RectTransform rt ? EventSystem.WorldRect(rt) : default;
            Hover(target, new PointerEventData(EventSystem.current) { position = rect.center });
        }

        /// <summary>Exit to the old hovered object and its parents, enter to the new one and its parents, below their common parent.</summary>
        static void Hover(GameObject target, PointerEventData data)
        {
            if (hovered == target)
                return;
            Transform common = null;
            for (Transform a = hovered != null ? hovered.transform : null; a != null && common == null; a = a.parent)
                for (Transform b = target != null ? target.transform : null; b != null; b = b.parent)
                    if (a == b)
                    {
                        common = a;
                        break;
                    }
            for (Transform t = hovered != null ? hovered.transform : null; t != null && t != common; t = t.parent)
                ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, data, (h, d) => h.OnPointerExit(d));
            hovered = target;
            data.pointerEnter = target;
            for (Transform t = target != null ? target.transform : null; t != null && t != common; t = t.parent)
                ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, data, (h, d) => h.OnPointerEnter(d));
        }
    }
}
