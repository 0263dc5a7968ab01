// Stand-in for the Unity engine (UnityEngine): camera, screen, sprites, renderers, audio and particles.
// Nothing is drawn or heard: a sprite or clip is a named object (a sprite has a size for bounds), and the
// renderers keep the values they are given so the start program can print what is on screen.
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Unity reports the real window size, read-only. Here it is a settable value, 1920 by 1080
        /// until changed.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float size = 5f;
        [SerializeField] bool ortho = true;

        public float orthographicSize { get { return size; } set { size = value; } }
        public bool orthographic { get { return ortho; } set { ortho = value; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            // Every camera is treated as orthographic and unrotated: the orthographic flag and the
            // rotation are ignored, whereas Unity projects in perspective when orthographic is
            // false.
            var c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * size * aspect, c.y + (p.y - 0.5f) * 2f * size, c.z + p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (2f * size * aspect) + 0.5f, (p.y - c.y) / (2f * size) + 0.5f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public sealed class Sprite : Object
    {
        readonly Vector2 size;
        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            this.size = size;
        }
        /// <summary>
        /// Centred on the origin, whereas Unity offsets a sprite's bounds by its pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, size); } }
    }

    public class Renderer : Component
    {
        [SerializeField] bool rendererEnabled = true;
        [SerializeField] int order;
        public bool enabled { get { return rendererEnabled; } set { rendererEnabled = value; } }
        public int sortingOrder { get { return order; } set { order = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite spriteAsset;
        [SerializeField] Color tint = Color.white;
        public Sprite sprite { get { return spriteAsset; } set { spriteAsset = value; } }
        public Color color { get { return tint; } set { tint = value; } }

        /// <summary>The world box of the sprite's rectangle through the transform.</summary>
        public Bounds bounds
        {
            get
            {
                var ext = spriteAsset == null ? Vector3.zero : spriteAsset.bounds.extents;
                var b = new Bounds(transform.TransformPoint(Vector3.zero), Vector3.zero);
                b.Encapsulate(transform.TransformPoint(new Vector3(-ext.x, -ext.y, 0f)));
                b.Encapsulate(transform.TransformPoint(new Vector3(ext.x, -ext.y, 0f)));
                b.Encapsulate(transform.TransformPoint(new Vector3(-ext.x, ext.y, 0f)));
                b.Encapsulate(transform.TransformPoint(new Vector3(ext.x, ext.y, 0f)));
                return b;
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] points = new Vector3[0];
        [SerializeField] Color start = Color.white, end = Color.white;
        [SerializeField] bool world = true, loops;

        public int positionCount
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, value); }
        }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public Color startColor { get { return start; } set { start = value; } }
        public Color endColor { get { return end; } set { end = value; } }
        public bool useWorldSpace { get { return world; } set { world = value; } }
        public bool loop { get { return loops; } set { loops = value; } }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }
        public float length { get; }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip audioClip;
        [SerializeField] float audioPitch = 1f;
        [SerializeField] bool looping;
        bool playing;
        float startTime;

        public AudioClip clip { get { return audioClip; } set { audioClip = value; } }
        public float pitch { get { return audioPitch; } set { audioPitch = value; } }
        public bool loop { get { return looping; } set { looping = value; } }

        /// <summary>Playing until stopped, or until the clip has run its length at this pitch.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || audioClip == null) return false;
                return looping || Time.unscaledTime - startTime < audioClip.length / Mathf.Max(0.01f, Mathf.Abs(audioPitch));
            }
        }
        public void Play()
        {
            playing = true;
            startTime = Time.unscaledTime;
        }
        public void Stop() { playing = false; }
    }

    public sealed class ParticleSystem : Component { }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// These draw nothing, whereas Unity draws them in the editor's scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
