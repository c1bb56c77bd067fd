// Stand-in for UnityEngine.EventSystems: the EventSystem with its input module, PointerEventData,
// the handler interfaces, and RectTransformUtility for an overlay canvas (a screen point is the same
// world point). The pointed object is the one the host names; pointer down / up / click and
// begin-drag / drag / end-drag go to it or to its nearest ancestor that handles them, as Unity's
// standalone input module sends them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public GameObject pointerPress;
        public GameObject pointerDrag;
        public GameObject rawPointerPress;
        public bool dragging;
        public bool eligibleForClick;
        public Camera pressEventCamera;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        internal static GameObject pendingPress;
        private PointerEventData pointer;

        public int pixelDragThreshold = 10;

        internal static void Reset()
        {
            current = null;
            pendingPress = null;
        }

        private void OnEnable()
        {
            current = this;
        }

        private void Update()
        {
            // Only the left mouse button is followed. Unity's standalone input module also tracks
            // the right and middle buttons and touches.
            if (Input.GetMouseButtonDown(0))
            {
                GameObject target = pendingPress;
                pendingPress = null;
                pointer = null;
                if (target != null && target.activeInHierarchy)
                {
                    Press(target);
                }
            }
            if (pointer == null)
            {
                return;
            }
            Vector2 now = Input.mousePosition;
            if (now != pointer.position)
            {
                pointer.position = now;
                Drag();
            }
            if (Input.GetMouseButtonUp(0))
            {
                Release();
            }
        }

        private void Press(GameObject target)
        {
            pointer = new PointerEventData
            {
                position = Input.mousePosition,
                pressPosition = Input.mousePosition,
                rawPointerPress = target,
                eligibleForClick = true,
            };
            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(pointer));
            pointer.pointerPress = pressed ?? GetEventHandler<IPointerClickHandler>(target);
            pointer.pointerDrag = GetEventHandler<IDragHandler>(target);
        }

        private void Drag()
        {
            if (pointer.pointerDrag == null)
            {
                return;
            }
            if (!pointer.dragging && (pointer.position - pointer.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold)
            {
                Execute<IBeginDragHandler>(pointer.pointerDrag, h => h.OnBeginDrag(pointer));
                pointer.dragging = true;
                if (pointer.pointerPress != pointer.pointerDrag)
                {
                    Execute<IPointerUpHandler>(pointer.pointerPress, h => h.OnPointerUp(pointer));
                    pointer.pointerPress = null;
                }
                // Click eligibility is dropped whenever a drag begins. Unity drops it only when
                // the pressed object differs from the dragged one, so there a drag on an object
                // that handles both can still end in a click.
                pointer.eligibleForClick = false;
            }
            if (pointer.dragging)
            {
                Execute<IDragHandler>(pointer.pointerDrag, h => h.OnDrag(pointer));
            }
        }

        private void Release()
        {
            PointerEventData data = pointer;
            pointer = null;
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            // The click target is looked up from the object first pressed. Unity looks it up from
            // the object under the pointer at release, so there releasing elsewhere gives no
            // click.
            GameObject clickHandler = GetEventHandler<IPointerClickHandler>(data.rawPointerPress);
            if (data.eligibleForClick && data.pointerPress != null && data.pointerPress == clickHandler)
            {
                Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
            }
            if (data.dragging)
            {
                Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
        }

        private static bool Handles<T>(Component c)
        {
            return c is T && (!(c is Behaviour b) || b.isActiveAndEnabled);
        }

        /// <summary>The object itself or its nearest ancestor with an enabled handler of T.</summary>
        private static GameObject GetEventHandler<T>(GameObject go)
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (Handles<T>(c))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        private static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call)
        {
            GameObject handler = GetEventHandler<T>(go);
            Execute(handler, call);
            return handler;
        }

        /// <summary>Calls every enabled handler of T on the object; an exception is logged, as in Unity.</summary>
        private static void Execute<T>(GameObject go, Action<T> call)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in new List<Component>(go.components))
            {
                if (!Handles<T>(c))
                {
                    continue;
                }
                try
                {
                    call((T)(object)c);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                }
            }
        }
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>For an overlay canvas the screen point is the world point.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The camera and the rectangle's rotation are ignored, and true is always returned.
            // Unity projects the point onto the rectangle's plane and returns false when it
            // cannot.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect == null ? 0 : rect.position.z);
            return true;
        }
    }
}
