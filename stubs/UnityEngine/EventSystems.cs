// Stand-in for the Unity engine: the event system's handler interfaces and event data.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// Made with no EventSystem argument and with no Reset, unlike Unity's event data, so once Use
    /// is called, used stays true on that instance.
    /// </summary>
    public class BaseEventData
    {
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    /// <summary>Filled by the host's delivery (Engine.Click, Engine.BeginDrag, ...).</summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
        public GameObject pointerEnter, pointerPress, pointerDrag;
        public RaycastResult pointerCurrentRaycast;
        public int clickCount;
        public bool dragging;
    }
}
