// Stand-in for the Unity engine: the host's input delivery (clicks, pointer events, drags and drops, mouse messages), as the event system would do it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        static PointerEventData uiPress, uiDrag;
        static GameObject uiDragFrom;
        static readonly bool uiStateHooked = HookUIStateReset();

        static bool HookUIStateReset()
        {
            ResetHooks += () => { uiPress = uiDrag = null; uiDragFrom = null; };
            return true;
        }

        /// <summary>
        /// The event system's click on the object, at its position: pointer down, up and click (Button.onClick).
        /// False, and nothing happens, when the click can't reach it (inactive, a CanvasGroup with blocksRaycasts false,
        /// nothing hittable, or a non-interactable Selectable).
        /// </summary>
        public static bool Click(GameObject go)
        {
            GameObject press = EventRouting.PressTarget(go);
            if (!EventRouting.Reaches(go, press ?? go)) return false;
            Vector2 position = EventRouting.PositionOf(go);
            PointerEventData data = EventRouting.PointerAt(go, position);
            data.pointerPress = press;
            Input.SetMouse(position, 0, true);
            EventRouting.Execute<IPointerDownHandler>(press, h => h.OnPointerDown(data));
            Input.SetMouse(position, 0, false);
            EventRouting.Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (press != null && EventRouting.HandlerOf<IPointerClickHandler>(go) == press)
            {
                data.clickCount = 1;
                EventRouting.Execute<IPointerClickHandler>(press, h => h.OnPointerClick(data));
            }
            uiPress = null;
            return true;
        }

        /// <summary>Presses the mouse on the object; false when it can't reach it or nothing there handles a press.</summary>
        public static bool PointerDown(GameObject go, Vector2 position)
        {
            GameObject press = EventRouting.PressTarget(go);
            if (!EventRouting.Reaches(go, press ?? go)) return false;
            uiPress = EventRouting.PointerAt(go, position);
            uiPress.pointerPress = press;
            Input.SetMouse(position, 0, true);
            return EventRouting.Execute<IPointerDownHandler>(press, h => h.OnPointerDown(uiPress));
        }

        /// <summary>Releases the mouse: OnPointerUp goes to the object the press went to (or, with no press, the one go's press would).</summary>
        public static bool PointerUp(GameObject go, Vector2 position)
        {
            PointerEventData data = uiPress ?? EventRouting.PointerAt(go, position);
            uiPress = null;
            GameObject press = data.pointerPress ?? EventRouting.PressTarget(go);
            data.position = position;
            Input.SetMouse(position, 0, false);
            return EventRouting.Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
        }

        /// <summary>The pointer enters the object: OnPointerEnter to it and to each parent that handles it.</summary>
        public static bool PointerEnter(GameObject go)
        {
            if (!EventRouting.Reaches(go)) return false;
            Vector2 position = EventRouting.PositionOf(go);
            PointerEventData data = EventRouting.PointerAt(go, position);
            Input.mousePosition = position;
            bool any = false;
            for (Transform t = go.transform; t != null; t = t.parent)
                any |= EventRouting.Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
            return any;
        }

        /// <summary>The pointer leaves the object: OnPointerExit to it and to each parent that handles it.</summary>
        public static bool PointerExit(GameObject go)
        {
            if (go == null) return false;
            PointerEventData data = EventRouting.PointerAt(go, EventRouting.PositionOf(go));
            bool any = false;
            for (Transform t = go.transform; t != null; t = t.parent)
                any |= EventRouting.Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            return any;
        }

        /// <summary>Starts dragging the object (or the first parent with an IDragHandler); false when it can't reach it or nothing drags.</summary>
        public static bool BeginDrag(GameObject go, Vector2 position)
        {
            GameObject dragged = EventRouting.HandlerOf<IDragHandler>(go);
            if (dragged == null || !EventRouting.Reaches(go)) return false;
            uiDragFrom = go;
            uiDrag = EventRouting.PointerAt(go, position);
            uiDrag.pointerDrag = dragged;
            uiDrag.dragging = true;
            Input.SetMouse(position, 0, true);
            EventRouting.Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(uiDrag));
            return true;
        }

        /// <summary>Moves the drag begun on the object to the position (delta from the last one); false when it isn't being dragged.</summary>
        public static bool Drag(GameObject go, Vector2 position)
        {
            PointerEventData data = UIDragOf(go);
            if (data == null) return false;
            data.delta = position - data.position;
            data.position = position;
            Input.SetMouse(position, 0, true);
            EventRouting.Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
            return true;
        }

        /// <summary>Drops the dragged object on the target (OnDrop bubbles up from it); false when it can't reach the target or nothing takes the drop.</summary>
        public static bool Drop(GameObject target, GameObject dragged, Vector2 position)
        {
            GameObject receiver = EventRouting.HandlerOf<IDropHandler>(target);
            if (receiver == null || !EventRouting.Reaches(target)) return false;
            PointerEventData data = UIDragOf(dragged) ?? new PointerEventData { pressPosition = position, pointerDrag = EventRouting.HandlerOf<IDragHandler>(dragged) ?? dragged, dragging = true };
            data.delta = position - data.position;
            data.position = position;
            data.pointerEnter = target;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target };
            Input.mousePosition = position;
            return EventRouting.Execute<IDropHandler>(receiver, h => h.OnDrop(data));
        }

        /// <summary>Ends the drag begun on the object: OnEndDrag to the dragged object, and the mouse released.</summary>
        public static bool EndDrag(GameObject go, Vector2 position)
        {
            PointerEventData data = UIDragOf(go);
            if (data == null) return false;
            uiDrag = null;
            uiDragFrom = null;
            data.delta = position - data.position;
            data.position = position;
            data.dragging = false;
            Input.SetMouse(position, 0, false);
            EventRouting.Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            return true;
        }

        static PointerEventData UIDragOf(GameObject go)
        {
            if (uiDrag == null || go == null) return null;
            return go == uiDragFrom || go == uiDrag.pointerDrag ? uiDrag : null;
        }

        /// <summary>Drags the object from where it is to the target's position, drops it on the target and ends the drag; true when the drop was taken.</summary>
        public static bool DragAndDrop(GameObject dragged, GameObject target)
        {
            if (dragged == null || target == null) return false;
            Vector2 from = EventRouting.PositionOf(dragged), to = EventRouting.PositionOf(target);
            if (!BeginDrag(dragged, from)) return false;
            Drag(dragged, to);
            bool dropped = Drop(target, dragged, to);
            EndDrag(dragged, to);
            return dropped;
        }

        /// <summary>Presses the left button at the object (or at the position given) and sends OnMouseDown.</summary>
        public static bool MouseDown(GameObject go, Vector3? at = null) { Input.SetMouse(EventRouting.MouseAt(go, at), 0, true); return EventRouting.MouseMessage(go, "OnMouseDown"); }
        /// <summary>Releases the left button and sends OnMouseUp.</summary>
        public static bool MouseUp(GameObject go, Vector3? at = null) { Input.SetMouse(EventRouting.MouseAt(go, at), 0, false); return EventRouting.MouseMessage(go, "OnMouseUp"); }
        /// <summary>Releases the left button and sends OnMouseUpAsButton (after MouseUp, for a release over the pressed object).</summary>
        public static bool MouseUpAsButton(GameObject go, Vector3? at = null) { Input.SetMouse(EventRouting.MouseAt(go, at), 0, false); return EventRouting.MouseMessage(go, "OnMouseUpAsButton"); }
        /// <summary>Holds the left button at the position (the object's by default) and sends OnMouseDrag.</summary>
        public static bool MouseDrag(GameObject go, Vector3? at = null) { Input.SetMouse(EventRouting.MouseAt(go, at), 0, true); return EventRouting.MouseMessage(go, "OnMouseDrag"); }
        public static bool MouseEnter(GameObject go, Vector3? at = null) { Input.mousePosition = EventRouting.MouseAt(go, at); return EventRouting.MouseMessage(go, "OnMouseEnter"); }
        public static bool MouseOver(GameObject go, Vector3? at = null) { Input.mousePosition = EventRouting.MouseAt(go, at); return EventRouting.MouseMessage(go, "OnMouseOver"); }
        public static bool MouseExit(GameObject go, Vector3? at = null) { Input.mousePosition = EventRouting.MouseAt(go, at); return EventRouting.MouseMessage(go, "OnMouseExit"); }
    }

    /// <summary>The event system's routing, shared by the host's deliveries: what a pointer reaches, and which handlers get an event.</summary>
    internal static class EventRouting
    {
        /// <summary>
        /// Whether a pointer on the object reaches it: the object is active, no CanvasGroup above it stops raycasts, and
        /// something of it can be hit (no Graphic at all, or an enabled one with raycastTarget). For a press, also no
        /// Selectable on it or on the pressed object (the one the press bubbles to) is non-interactable.
        /// </summary>
        internal static bool Reaches(GameObject go, GameObject pressed = null)
        {
            if (go == null || !go.activeInHierarchy) return false;
            if (Groups(go).Any(g => !g.blocksRaycasts)) return false;
            Graphic[] graphics = go.GetComponentsInChildren<Graphic>();
            if (graphics.Length > 0 && !graphics.Any(g => g.enabled && g.raycastTarget)) return false;
            if (pressed == null) return true;
            foreach (GameObject o in new[] { go, pressed })
                if (o.GetComponents<Selectable>().Any(s => s.enabled && !s.IsInteractable())) return false;
            return true;
        }

        /// <summary>The enabled CanvasGroups that rule an object, nearest first, up to one that ignores its parents.</summary>
        internal static IEnumerable<CanvasGroup> Groups(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>().Where(g => g.enabled))
                {
                    yield return g;
                    stop |= g.ignoreParentGroups;
                }
                if (stop) yield break;
            }
        }

        internal static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            if (go == null) return new List<T>();
            return go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
        }

        /// <summary>The object itself or its first parent that has a handler of that kind (ExecuteEvents.GetEventHandler).</summary>
        internal static GameObject HandlerOf<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        /// <summary>Calls every enabled handler of that kind on the object; false when there was none.</summary>
        internal static bool Execute<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(go);
            foreach (T h in handlers)
            {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                try { call(h); }
                catch (Exception ex) { Engine.Exception(ex); }
            }
            return handlers.Count > 0;
        }

        internal static Vector2 PositionOf(GameObject go) { return go.transform.position; }

        internal static PointerEventData PointerAt(GameObject go, Vector2 position)
        {
            return new PointerEventData
            {
                position = position, pressPosition = position, pointerEnter = go,
                pointerCurrentRaycast = new RaycastResult { gameObject = go }
            };
        }

        /// <summary>The object a press on go goes to: the first with a pointer-down handler, else the first with a click handler.</summary>
        internal static GameObject PressTarget(GameObject go) { return HandlerOf<IPointerDownHandler>(go) ?? HandlerOf<IPointerClickHandler>(go); }

        internal static Vector3 MouseAt(GameObject go, Vector3? at) { return at ?? (go != null ? go.transform.position : Input.mousePosition); }

        /// <summary>Sends a mouse message to every MonoBehaviour of an active object; false when none has it.</summary>
        internal static bool MouseMessage(GameObject go, string message)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool found = false;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) found |= Engine.Message(mb, message, null);
            return found;
        }
    }
}
