// Stand-in for the Unity engine: EventTrigger, the inspector's list of event entries that call methods of the scripts.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only the pointer and drag kinds exist here, with Unity's numbers; Unity's enum and
    /// EventTrigger also cover scroll, select, move, submit, cancel and more.
    /// </summary>
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, BeginDrag = 13, EndDrag = 14 }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray())
                if (e.eventID == id && e.callback != null) e.callback.Invoke(data);
        }

        public virtual void OnPointerEnter(PointerEventData data) { Execute(EventTriggerType.PointerEnter, data); }
        public virtual void OnPointerExit(PointerEventData data) { Execute(EventTriggerType.PointerExit, data); }
        public virtual void OnPointerDown(PointerEventData data) { Execute(EventTriggerType.PointerDown, data); }
        public virtual void OnPointerUp(PointerEventData data) { Execute(EventTriggerType.PointerUp, data); }
        public virtual void OnPointerClick(PointerEventData data) { Execute(EventTriggerType.PointerClick, data); }
        public virtual void OnBeginDrag(PointerEventData data) { Execute(EventTriggerType.BeginDrag, data); }
        public virtual void OnDrag(PointerEventData data) { Execute(EventTriggerType.Drag, data); }
        public virtual void OnEndDrag(PointerEventData data) { Execute(EventTriggerType.EndDrag, data); }
        public virtual void OnDrop(PointerEventData data) { Execute(EventTriggerType.Drop, data); }
    }
}
