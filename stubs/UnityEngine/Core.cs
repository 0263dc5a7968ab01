// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, messages, coroutines,
// scenes, resources, time, input and the player loop. The Engine class is the stand-in's own door for the
// start program (what the Unity editor and player would do); it is not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int serialCounter;
        internal readonly int serial = ++serialCounter;
        internal bool destroyed;
        string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return serial; }

        /// <summary>
        /// Only a GameObject can be passed here, because ScheduleDestroy casts to GameObject and a
        /// component would throw. Unity's Destroy also removes a single component or asset.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of any object as kept through scene loads. Unity applies
            // DontDestroyOnLoad only to root objects and warns otherwise.
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        /// <summary>
        /// Only a GameObject can be cloned, because Clone casts the original to one. Unity also
        /// instantiates a component, copying its GameObject and returning the copied component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }

        public static T FindObjectOfType<T>() where T : Object { return Engine.Find<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAsset;
        internal bool kept;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the listed types, only RectTransform is used, and only to pick the transform.
            // Unlike Unity, no other listed component is added.
            Engine.Attach(this, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.Created(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.HierarchyActivityChanged(this, was);
        }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        /// <summary>
        /// Searches inactive objects too. Unity's GetComponentInParent skips inactive objects
        /// unless includeInactive is set.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            Collect(this, result);
            return result.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> result)
        {
            if (!go.active) return;
            result.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, result);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledState = true;
        public bool enabled
        {
            get { return enabledState; }
            set
            {
                if (enabledState == value) return;
                enabledState = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return enabledState && !destroyed && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>
        /// Builds the instance with its constructor alone. Unity's CreateInstance also sends Awake
        /// and OnEnable, which this stub never sends.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public class Transform : Component
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTransform == null ? v : parentTransform.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(localRot) * ((parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else go.kept = false;
            if (newParent == null) go.kept = root.gameObject.kept;
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.HierarchyActivityChanged(go, was);
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Reads and writes localPosition directly, ignoring anchors and pivot, whereas Unity
            // measures anchoredPosition from the anchor reference point.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r) sizeDelta = r.sizeDelta;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal int resumeFrame;
        internal float waitStart;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                return Time.realtimeSinceStartup < until;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, while Unity lets fixedDeltaTime be set.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Follows unscaledTime, so it advances only by the steps passed to Engine.Frame, not by
        /// wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed values here: always playing and never a mobile platform.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Only prints the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
        /// <summary>
        /// Draws nothing, since the body is empty.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out var o) ? o : null; }
    }

    /// <summary>
    /// Only the keys and touch phases listed here exist, fewer than in Unity's enums.
    /// </summary>
    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Ended }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Vector3 mouse, pendingMouse;
        internal static bool held, wasHeld, pendingHeld;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 is tracked, and any other button always reads false, unlike Unity. Down
        /// and up compare this frame's held state with the last frame's, both set in Engine.Frame.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Always 0, so no touches are ever reported.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The minimum and maximum are dropped, unlike Unity's RangeAttribute, which keeps them.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Holds one required type, while Unity's attribute can take up to three.
        /// </summary>
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    /// <summary>The stand-in's player: scenes, assets, the loop and input, driven by the start program.</summary>
    public static class Engine
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> live = new List<GameObject>();
        static List<GameObject> loading;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<GameObject, float>> destroyQueue = new List<KeyValuePair<GameObject, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static float fixedAccumulator;
        internal static string activeScene = string.Empty;

        public static bool BuildingAssets { get; set; }
        public static bool QuitRequested { get; set; }
        public static string PersistentDataPath { get; set; } = DefaultDataPath();
        public static IEnumerable<GameObject> LiveObjects { get { return live.Where(g => !g.destroyed).ToList(); } }

        static string DefaultDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".zipline");
        }

        public static void Reset()
        {
            foreach (var go in live)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            live.Clear();
            loading = null;
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            resources.Clear();
            pendingScene = null;
            activeScene = string.Empty;
            fixedAccumulator = 0f;
            BuildingAssets = false;
            QuitRequested = false;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.mouse = Input.pendingMouse = Vector3.zero;
            Input.held = Input.wasHeld = Input.pendingHeld = false;
            Input.keysDown.Clear();
            Input.pendingKeys.Clear();
            LayerMask.ResetLayers();
            Physics2D.ResetContacts();
        }

        public static void SetLayerName(int layer, string name) { LayerMask.LayerNames[layer] = name; }
        public static void RegisterResource(string name, Object asset) { resources[name] = asset; }
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void SetPointer(Vector2 screenPos, bool held)
        {
            Input.pendingMouse = screenPos;
            Input.pendingHeld = held;
        }
        public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            pendingScene = name;
        }

        // ---- the player loop ----

        public static void Frame(float dt)
        {
            // Each frame sends only Start, FixedUpdate and Update. Unlike Unity, no LateUpdate or
            // other per-frame message is sent.
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.wasHeld = Input.held;
            Input.held = Input.pendingHeld;
            Input.mouse = Input.pendingMouse;
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(Input.pendingKeys);
            Input.pendingKeys.Clear();

            RunStarts();
            float frameDelta = Time.deltaTime;
            fixedAccumulator += frameDelta;
            // Runs as many fixed steps as the frame time covers, with no cap. Unity limits the
            // catch-up by Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                ResumeCoroutines(w => w is WaitForFixedUpdate);
            }
            Time.deltaTime = frameDelta;
            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(w => !(w is WaitForFixedUpdate));
            ProcessDestroys();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                SwitchScene(name);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return live.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled) Send(b, message);
            }
        }

        static void RunStarts()
        {
            foreach (var b in Behaviours())
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        // ---- messages ----

        static MethodInfo FindMessage(Type type, string message, int args)
        {
            if (messages.TryGetValue((type, message), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(Members).FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args);
            }
            return messages[(type, message)] = m;
        }

        static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var m = FindMessage(b.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                var result = m.Invoke(b, arg == null ? null : new[] { arg });
                // Any message that returns an IEnumerator becomes a coroutine, Update included.
                // Unity does this only for Start and a few event messages.
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendMessage(GameObject go, string message, object arg)
        {
            // A message with no receiver is silently dropped, whereas Unity's SendMessage logs an
            // error by default.
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.destroyed) Send(b, message, arg);
            }
        }

        internal static IEnumerable<T> LiveComponents<T>()
        {
            return live.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        internal static IEnumerable<T> Find<T>() where T : Object
        {
            return live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        // ---- creation, activation, destruction ----

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
        }

        internal static void Created(GameObject go)
        {
            go.isAsset = BuildingAssets;
            if (go.isAsset) return;
            live.Add(go);
            loading?.Add(go);
        }

        static bool Alive(GameObject go)
        {
            return !go.isAsset && !go.destroyed && (loading == null || !loading.Contains(go.transform.root.gameObject) && !loading.Contains(go));
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (c is MonoBehaviour b && Alive(go) && go.activeInHierarchy) Wake(b);
            return c;
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledState && !b.enableSent && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            if (!b.enableSent) return;
            b.enableSent = false;
            Send(b, "OnDisable");
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var g in Hierarchy(child.gameObject)) yield return g;
            }
        }

        static void Activate(GameObject root)
        {
            foreach (var g in Hierarchy(root).ToList())
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!g.destroyed && g.activeInHierarchy) Wake(b);
                }
            }
        }

        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            if (!Alive(go) || wasActive == go.activeInHierarchy) return;
            if (go.activeInHierarchy)
            {
                Activate(go);
                return;
            }
            foreach (var g in Hierarchy(go).ToList())
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    Sleep(b);
                    StopCoroutines(c => c.owner == b);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !Alive(b.go) || !b.go.activeInHierarchy || !b.awoken) return;
            if (b.enabledState) Wake(b);
            else Sleep(b);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!(obj is null)) destroyQueue.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            var due = destroyQueue.Where(e => e.Value <= Time.time).ToList();
            destroyQueue.RemoveAll(e => e.Value <= Time.time);
            foreach (var e in due) DestroyNow(e.Key);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var all = Hierarchy(go).ToList();
            if (go.activeInHierarchy && Alive(go))
            {
                foreach (var b in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) Sleep(b);
            }
            go.transform.parent?.children.Remove(go.transform);
            // No OnDestroy message is sent to the destroyed behaviours, unlike Unity.
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
                live.Remove(g);
            }
            StopCoroutines(c => c.owner.destroyed);
        }

        static void SwitchScene(string name)
        {
            foreach (var go in live.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(go);
            activeScene = name;
            loading = new List<GameObject>();
            scenes[name]();
            var built = loading;
            loading = null;
            foreach (var go in built.Where(g => g.transform.parent == null || !built.Contains(g.transform.root.gameObject)).ToList())
            {
                if (!go.destroyed) Activate(go);
            }
        }

        // ---- Instantiate: copies serialized fields the way Unity does ----

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceRoot = (GameObject)original;
            var map = new Dictionary<object, object>();
            bool wasLoading = loading != null;
            var created = new List<GameObject>();
            var outer = loading;
            loading = created;
            var root = CloneObject(sourceRoot, map);
            loading = outer;
            if (outer != null) outer.AddRange(created);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            root.name = sourceRoot.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (!wasLoading && !root.isAsset) Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyFrom(source.transform);
            go.layer = source.layer;
            go.tag = source.tag;
            go.active = source.active;
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).enabledState = b.enabledState;
                Attach(go, copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneObject(child.gameObject, map);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Members))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (Serializable(f.FieldType)) yield return f;
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return Element(t);
        }

        static bool Element(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsGenericType || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null)
            {
                if (type == typeof(string)) return string.Empty;
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                if (type.IsGenericType) return Activator.CreateInstance(type);
                return null;
            }
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(type);
                var element = type.GetGenericArguments()[0];
                foreach (var item in list) copy.Add(CopyValue(item, element, map));
                return copy;
            }
            if (type.IsValueType || type == typeof(string) || type.Assembly == typeof(Object).Assembly) return value;
            var obj = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, obj, map);
            return obj;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var c in coroutines.Where(x => match(x)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void ResumeCoroutines(Func<object, bool> kind)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.resumeFrame > Time.frameCount || !kind(c.waiting)) continue;
                if (c.waiting is WaitForSeconds w && Time.time < c.waitStart + w.seconds) continue;
                if (c.waiting is Coroutine other && !other.done) continue;
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    c.stack.Clear();
                    c.stack.Push(top);
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        coroutines.Remove(c);
                    }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other && other.done) continue;
                c.waiting = y;
                c.waitStart = Time.time;
                c.resumeFrame = y is WaitForFixedUpdate ? Time.frameCount : Time.frameCount + 1;
                return;
            }
        }
    }
}
