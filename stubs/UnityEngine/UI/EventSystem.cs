// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer events delivered to the object the host points at.
// With nothing drawn there is no raycast: the host names the object under the pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public class EventSystem
    {
        enum Kind { Down, Move, Up }
        static readonly List<KeyValuePair<Kind, KeyValuePair<GameObject, Vector2>>> s_Pending = new List<KeyValuePair<Kind, KeyValuePair<GameObject, Vector2>>>();
        static PointerEventData s_Data;
        static GameObject s_ClickTarget;

        // ---- the host's part: queued now, delivered during the next frame ----
        public static void PointerDown(GameObject target, Vector2 position) { Queue(Kind.Down, target, position); }
        public static void PointerMove(Vector2 position) { Queue(Kind.Move, null, position); }
        public static void PointerUp(Vector2 position) { Queue(Kind.Up, null, position); }
        static void Queue(Kind kind, GameObject go, Vector2 pos) { s_Pending.Add(new KeyValuePair<Kind, KeyValuePair<GameObject, Vector2>>(kind, new KeyValuePair<GameObject, Vector2>(go, pos))); }

        internal static void DispatchPending()
        {
            var events = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var e in events)
            {
                Vector2 pos = e.Value.Value;
                if (e.Key == Kind.Down)
                {
                    GameObject target = e.Value.Key;
                    s_Data = new PointerEventData { position = pos };
                    GameObject down = Execute<IPointerDownHandler>(target, h => h.OnPointerDown(s_Data));
                    s_ClickTarget = FindHandler<IPointerClickHandler>(target);
                    s_Data.pointerPress = down ?? s_ClickTarget;
                    s_Data.pointerDrag = FindHandler<IDragHandler>(target);
                    continue;
                }
                if (s_Data == null) continue;
                s_Data.delta = pos - s_Data.position;
                s_Data.position = pos;
                if (e.Key == Kind.Move)
                {
                    if (s_Data.pointerDrag == null) continue;
                    // A drag begins on the first move after the press, even a move of zero
                    // distance. Unity waits until the pointer has moved past the EventSystem's
                    // pixelDragThreshold.
                    if (!s_Data.dragging) { s_Data.dragging = true; Execute<IBeginDragHandler>(s_Data.pointerDrag, h => h.OnBeginDrag(s_Data)); }
                    Execute<IDragHandler>(s_Data.pointerDrag, h => h.OnDrag(s_Data));
                    continue;
                }
                PointerEventData data = s_Data;
                s_Data = null;
                if (data.pointerPress != null) Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                // The click goes to the pressed object whatever lies under the pointer at release,
                // and no drop event is sent. Unity clicks only when the release is over the
                // pressed object, and it sends IDropHandler before OnEndDrag.
                if (data.dragging) Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
                else if (s_ClickTarget != null) Execute<IPointerClickHandler>(s_ClickTarget, h => h.OnPointerClick(data));
            }
        }

        // The nearest object, from the target up through its parents, with an active handler of that kind.
        static GameObject FindHandler<T>(GameObject go)
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }
        static List<T> Handlers<T>(GameObject go)
        {
            var l = new List<T>();
            if (go == null || !go.activeInHierarchy) return l;
            foreach (Component c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) l.Add(h);
            return l;
        }
        static GameObject Execute<T>(GameObject target, System.Action<T> call)
        {
            GameObject go = FindHandler<T>(target);
            if (go == null) return null;
            foreach (T h in Handlers<T>(go))
            {
                try { call(h); }
                catch (System.Exception ex) { Debug.LogException(ex); }
            }
            return go;
        }
    }
}
