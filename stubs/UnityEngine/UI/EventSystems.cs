// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces and their event data.
// Pointer's Down, Up, Move and EndDrag deliver a press, a release, a click or a drag to the handlers
// of the first object, from this one up its parents, that has one, as the engine's event system
// does; the host calls them for typed input.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void Start() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnRectTransformDimensionsChange() { }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;
        /// <summary>
        /// When none is set, this creates an EventSystem on a new GameObject and keeps it, whereas
        /// Unity's EventSystem.current is simply null.
        /// </summary>
        public static EventSystem current { get => currentSystem ? currentSystem : currentSystem = new GameObject("EventSystem").AddComponent<EventSystem>(); set => currentSystem = value; }
        public int pixelDragThreshold = 10;
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system passed in is ignored, unlike Unity's event data, which stores it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position;
        public Vector2 pressPosition;
        public bool dragging;
        public bool eligibleForClick;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public static class Pointer
    {
        // Every handler on the first object, from this one up its parents, that has one.
        static List<T> Handlers<T>(GameObject go) where T : class =>
            new[] { go.transform }.Concat(Parents(go.transform)).Select(t => t.gameObject).Where(g => g.activeInHierarchy)
                .Select(g => g.components.OfType<Behaviour>().Where(b => b.enabled && !b.destroyed).OfType<T>().ToList())
                .FirstOrDefault(l => l.Count > 0) ?? new List<T>();

        static IEnumerable<Transform> Parents(Transform t)
        {
            for (var p = t.parent; p != null; p = p.parent) yield return p;
        }

        static PointerEventData Data(Vector2 press)
        {
            Input.mousePosition = press;
            return new PointerEventData(EventSystem.current) { position = press, pressPosition = press, eligibleForClick = true };
        }

        public static void Down(GameObject go, Vector2 screen)
        {
            Input.mouseHeld = true;
            Handlers<IPointerDownHandler>(go).ForEach(h => h.OnPointerDown(Data(screen)));
        }

        public static void Up(GameObject go, Vector2 screen, bool click)
        {
            Input.mouseHeld = false;
            var data = Data(screen);
            data.eligibleForClick = click;
            Handlers<IPointerUpHandler>(go).ForEach(h => h.OnPointerUp(data));
            if (click) Handlers<IPointerClickHandler>(go).ForEach(h => h.OnPointerClick(data));
        }

        public static void Move(GameObject go, Vector2 press, Vector2 to, bool begin)
        {
            var data = Data(press);
            Input.mousePosition = to;
            data.position = to;
            data.dragging = true;
            data.eligibleForClick = false;
            if (begin) Handlers<IBeginDragHandler>(go).ForEach(h => h.OnBeginDrag(data));
            Handlers<IDragHandler>(go).ForEach(h => h.OnDrag(data));
        }

        public static void EndDrag(GameObject go, Vector2 at)
        {
            var data = Data(at);
            data.dragging = true;
            data.eligibleForClick = false;
            Handlers<IEndDragHandler>(go).ForEach(h => h.OnEndDrag(data));
        }
    }
}
