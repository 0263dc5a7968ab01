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

    /// <summary>A pointer is over a UI object when it lies in the rect of an active, enabled Image on an active
    /// canvas. A canvas spans the screen with its centre at the middle, so a screen point maps to the canvas
    /// by its size; rects are centred on their transform, as the UI positions are.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() { current = this; }
        void OnDisable()
        {
            if (current == this) current = null;
        }
        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        // There are no touches here: every pointer is the mouse.
        public bool IsPointerOverGameObject(int pointerId)
        {
            float x = Input.mousePosition.x / Screen.width - 0.5f, y = Input.mousePosition.y / Screen.height - 0.5f;
            foreach (var image in FindObjectsOfType<UI.Image>())
            {
                var canvas = image.gameObject.GetComponentInParent<Canvas>();
                if (!image.isActiveAndEnabled || canvas == null || !canvas.isActiveAndEnabled) continue;
                var size = ((RectTransform)canvas.transform).sizeDelta;
                var local = image.transform.InverseTransformPoint(canvas.transform.TransformPoint(new Vector2(x * size.x, y * size.y)));
                var half = image.rectTransform.sizeDelta * 0.5f;
                if (Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y) return true;
            }
            return false;
        }
    }
}
