// Stand-ins for UnityEngine.UI (Graphic, Image, Text, Button) and UnityEngine.Events (UnityEvent).
// They hold the values the scripts set; a click on an enabled Button runs its persistent listeners
// (wired in a view) and then the listeners added by code.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<Action> persistent = new List<Action>();
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        internal void AddPersistentListener(Action call)
        {
            persistent.Add(call);
        }

        public void Invoke()
        {
            foreach (Action call in new List<Action>(persistent))
            {
                call();
            }
            foreach (UnityAction call in new List<UnityAction>(listeners))
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }
}
