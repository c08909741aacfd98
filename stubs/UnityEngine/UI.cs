// Stand-in for Unity's UI and event system: the widgets keep their values, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }

        public bool interactable = true;
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class GraphicRaycaster : Behaviour { }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public Sprite image;
        }

        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// A plain field in this stub: setting it sends no change event, while Unity's Dropdown
        /// value setter invokes onValueChanged.
        /// </summary>
        public int value;
        // True once Show has opened the list of options.
        [NonSerialized] public bool shown;

        public void ClearOptions() { options.Clear(); value = 0; }
        public void AddOptions(List<OptionData> list) { options.AddRange(list); }
        public void Show() { shown = true; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
