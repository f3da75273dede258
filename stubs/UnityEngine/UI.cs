// Stand-in for the Unity engine's UI, events and event system: components hold their data, buttons and
// triggers call their listeners; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events keep listeners in a list and call a copy of it through DynamicInvoke, so a listener
    /// may add or remove listeners mid-call without changing who runs in that call.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate d) { listeners.Add(d); }
        protected void Remove(Delegate d) { listeners.Remove(d); }
        protected void Call(params object[] args) { foreach (Delegate d in listeners.ToArray()) d.DynamicInvoke(args); }
        public void RemoveAllListeners() { listeners.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { Call(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { Call(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { Call(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData() { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData() { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, BeginDrag, EndDrag }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        /// <summary>
        /// Only pointer down, pointer up and drag are dispatched here; Unity's EventTrigger
        /// dispatches every EventTriggerType.
        /// </summary>
        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.Where(e => e.eventID == id).ToArray()) e.callback.Invoke(data);
        }

        public void OnPointerDown(PointerEventData data) { Execute(EventTriggerType.PointerDown, data); }
        public void OnPointerUp(PointerEventData data) { Execute(EventTriggerType.PointerUp, data); }
        public void OnDrag(PointerEventData data) { Execute(EventTriggerType.Drag, data); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        /// <summary>
        /// Width is estimated as half the font size per character, while Unity measures the font's
        /// glyphs.
        /// </summary>
        public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] Image targetImage;

        public bool interactable { get; set; } = true;
        public Image image { get { return targetImage ? targetImage : GetComponent<Image>(); } set { targetImage = value; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    // The normalized position comes from the content's x against the width it can scroll.
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public RectTransform viewport;

        float Range { get { return content.rect.width - (viewport ? viewport.rect.width : 0); } }

        public float horizontalNormalizedPosition
        {
            get { return Range > 0 ? Mathf.Clamp01(-content.anchoredPosition.x / Range) : 0; }
            set { content.anchoredPosition = new Vector2(-Mathf.Clamp01(value) * Math.Max(Range, 0), content.anchoredPosition.y); }
        }
    }
}
