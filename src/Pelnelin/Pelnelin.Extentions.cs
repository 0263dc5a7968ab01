/*
 * Collects small Unity helpers: camera corners and size in world space, canvas size, Scene-view
 * debug drawing, a comma-joined log line, and access to the active EventSystem with a search
 * fallback. It also adds GameObject and Transform shortcuts.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

namespace Pelnelin
{
    public static class CameraExtentions
    {

        public static Vector2 DalTopRight(this Camera c)
        {
            // Viewport z is distance from the camera, so this corner lies one unit in front while
            // DalBottomLeft's lies on the camera plane.
            return c.ViewportToWorldPoint(Vector3.one);
        }

        public static Vector2 DalBottomLeft(this Camera c)
        {
            return c.ViewportToWorldPoint(Vector3.zero);
        }

        public static Vector2 DalSize(this Camera c)
        {
            // World-space width and height of the view; for example, an orthographic camera of
            // size 5 at 16:9 gives about (17.8, 10).
            return DalTopRight(c) - DalBottomLeft(c);
        }
    }

    public static class CanvasExtentions
    {

        public static Vector2 DalSizeDelta(this Canvas c)
        {
            return (c.transform as RectTransform).sizeDelta;
        }
    }
    public static class DalDebug
    {
        public static void LogList(params object[] logList)
        {
            string str = string.Empty;
            foreach (var item in logList)
            {
                // Each item is followed by a comma, so LogList(1, "a") logs "1,a,"; null items add
                // an empty entry.
                str += item + ","; 
            }
            Debug.Log(str);
        }


        public static void DrawCircle(Vector2 center, float radius, Color color)
        {
            int nSegments = 30;
            // Integer division, exact only when nSegments divides 360; with 30 the step is 12
            // degrees and the last segment ends at 360.
            float angleRange = 360 / nSegments;
            for (int i = 0; i < nSegments; i++)
            {
                Quaternion rot1 = Quaternion.Euler(0, 0, angleRange * i);
                Quaternion rot2 = Quaternion.Euler(0, 0, angleRange * (i+1));
                Vector2 point1 = center + (Vector2)(rot1 * Vector2.up).normalized * radius;
                Vector2 point2 = center + (Vector2)(rot2 * Vector2.up).normalized * radius;
                Debug.DrawLine(point1,point2, color);   
            }
        }

        public static void DrawRect(Vector2 center,Vector2 size, Color color)
        {
            // Halves size into half-extents; with center (0,0) and size (4,2) the corners are
            // (-2,1), (2,1), (2,-1) and (-2,-1).
            size = size / 2;
            Vector2[] points = new Vector2[]
            {
                center + new Vector2(-size.x, size.y),
                center + new Vector2(size.x, size.y),
                center + new Vector2(size.x, -size.y),
                center + new Vector2(-size.x,-size.y)
            };
            for (int i = 0; i < points.Length; ++i)
                Debug.DrawLine(points[i], points[(i + 1) % points.Length], color);
        }

        public static void DrawCross(Vector2 center, float radius, Color color)
        {
            // Up and down rotated by ±45 degrees give four diagonal points at distance radius;
            // opposite pairs form the two strokes of an X.
            Vector2 point1 = ((Vector2)(Quaternion.Euler(0, 0, 45) * Vector3.up) * radius) + center;
            Vector2 point2 = ((Vector2)(Quaternion.Euler(0, 0, -45) * Vector3.up) * radius) + center;
            Vector2 point3 = ((Vector2)(Quaternion.Euler(0, 0, 45) * Vector3.down) * radius) + center;
            Vector2 point4 = ((Vector2)(Quaternion.Euler(0, 0, -45) * Vector3.down) * radius) + center;
            Debug.DrawLine(point1, point3, color);
            Debug.DrawLine(point2, point4, color);
        }

        public static void GizmosDrawString(string text, Vector3 worldPos, Color? colour = null)
        {
            
        }
    }
}

    public static class DalEventSystem
    {
        public static UnityEngine.EventSystems.EventSystem Current
        {
            get
            {
                var e = UnityEngine.EventSystems.EventSystem.current;
                // EventSystem.current may be unset, so the scene is searched for any EventSystem,
                // which can still return null.
                if (e == null)
                {
                    e = UnityEngine.Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
                }
                return e;
            }
        }
        public static bool Enabled
        {
            get
            {
                // Reads only EventSystem.current without the search, so it reports false when
                // current is unset even if the setter finds one.
                var e = UnityEngine.EventSystems.EventSystem.current;
                if (e == null)
                {
                    return false;
                }
                return e.enabled;
            }
            set
            {
                var e = Current;
                if (e != null)
                {
                    e.enabled = value;
                }
            }
        }
    }

namespace Pelnelin
{
    public static class GameObjectExtentions
    {
        public static T AddComponentOnce<T>(this GameObject go) where T : class
        {
            T t = go.GetComponent<T>();
            return t != null ? t : go.AddComponent(typeof(T)) as T; 
        }

        public static RectTransform GetRectTransform(this GameObject go)
        {
            return (RectTransform)go.transform;
        }

        public static void DalDisableChildButtons(this GameObject go)
        {
            // GetComponentsInChildren includes go itself and, by default, only active objects;
            // disabling the Button components leaves interactable and the GameObjects untouched.
            Button[] buttons = go.GetComponentsInChildren<Button>();
            foreach (var item in buttons)
            {
                item.enabled = false;
            }
        }
    }

    public static class TransformExtentions
    {
        /// <summary>
        /// Moves the transform to xy in world space and keeps its z.
        /// </summary>
        public static void SetXY(this Transform t, Vector2 xy)
        {
            t.position = new Vector3(xy.x, xy.y, t.position.z);
        }
    }
}
