// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): canvases, buttons,
// images, texts and the event system. Nothing is laid out or drawn; a button is clicked through onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] int order;
        public int sortingOrder { get { return order; } set { order = value; } }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color tint = Color.white;
        public Color color { get { return tint; } set { tint = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }
        [SerializeField] Sprite spriteAsset;
        [SerializeField] float fill = 1f;
        [SerializeField] Type imageType;
        public Sprite sprite { get { return spriteAsset; } set { spriteAsset = value; } }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public Type type { get { return imageType; } set { imageType = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string content = string.Empty;
        public string text { get { return content; } set { content = value; } }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke()
            {
                foreach (var call in listeners.ToArray()) call();
            }
        }

        readonly ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked; } }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    /// <summary>UI has no screen rectangles here, so no pointer is ever over a UI object.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() { current = this; }
        void OnDisable()
        {
            if (current == this) current = null;
        }
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
