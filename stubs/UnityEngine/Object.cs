// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject): destroyed objects equal null, Destroy is deferred, Instantiate
// copies a prefab's hierarchy and the references inside it, and the lifecycle messages are found
// by name as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDead => destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.IsDead;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.IsDead, bNull = b is null || b.IsDead;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && IsDead;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Engine.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, false, position, rotation);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is sent to the new instance here, unlike Unity, which sends both
        /// when a ScriptableObject is created.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, kept, activeSelfValue = true;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            asset = Engine.makingAssets;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            if (!asset) Engine.live.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform))) AddComponent(type);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !asset && !destroyed;

        public void SetActive(bool value)
        {
            // Deactivating sends no OnDisable in this stub, unlike Unity, which sends it to each
            // enabled script that leaves the active hierarchy.
            if (value == activeSelfValue || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (!was && activeInHierarchy && Live && !Engine.loading) Engine.Activate(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.CreateEvents(c);
            if (Live && !Engine.loading && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        /// <summary>
        /// Only a plain name is matched here, whereas Unity also accepts a path of parent and child
        /// names joined by a slash.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.live.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool IsDead => destroyed || gameObject is null || gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; !(t is null); t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so setting it sends no OnEnable or OnDisable, unlike Unity,
        /// where enabled is a property that sends them.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        /// <summary>
        /// A method name the script does not have is skipped silently when the call falls due,
        /// where Unity logs an error.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, (IEnumerator)Engine.Send(this, methodName), methodName);

        public void StopCoroutine(string methodName)
        {
            foreach (var c in Engine.coroutines.Where(c => c.owner == (object)this && c.name == methodName)) c.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The engine's player loop, stood in: fixed frames of 1/60 s scaled by Time.timeScale, the
    /// deferred Awake of a scene being built, Start/Update, physics, Invoke, coroutines, deferred
    /// Destroy and scene loading at the end of the frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading, makingAssets;
        internal static int activeScene = -1, frameCount;
        static int? sceneToLoad;

        /// <summary>Objects made inside <paramref name="build"/> are prefabs: never awake, only copied.</summary>
        public static void MakeAssets(Action build)
        {
            makingAssets = true;
            try { build(); } finally { makingAssets = false; }
        }

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>Every object of the loaded scenes, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects() => live.Where(g => !g.destroyed).ToList();

        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly FrameTime scaled by timeScale, whereas Unity measures
            // deltaTime from the real frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            Physics2D.Step(Time.deltaTime);
            var behaviours = live.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken).ToList();
            foreach (var b in behaviours.Where(b => !b.started && Alive(b)))
            {
                b.started = true;
                Guard(() => Send(b, "Start"));
            }
            // Only Start and Update are sent each frame here; Unity also sends FixedUpdate and
            // LateUpdate, which this stub never calls.
            foreach (var b in behaviours.Where(Alive)) Guard(() => Send(b, "Update"));
            foreach (var call in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.owner) Guard(() => Send(call.owner, call.method));
            }
            foreach (var c in coroutines.ToList())
            {
                if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && frameCount >= c.resumeFrame && Time.time >= c.resumeAt) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame();
        }

        static bool Alive(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void EndOfFrame()
        {
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                foreach (var g in live.Where(g => g.transform.parent is null && !g.kept && !g.destroyed).ToList()) DestroyNow(g);
                LoadNow(index);
            }
        }

        public static void LoadScene(int index) => sceneToLoad = index;

        internal static void LoadNow(int index)
        {
            activeScene = index;
            int first = live.Count;
            loading = true;
            try { scenes[index](); } finally { loading = false; }
            foreach (var g in live.Skip(first).Where(g => g.transform.parent is null).ToList())
                if (g.activeInHierarchy) Activate(g);
            EndOfFrame();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDead) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.Cast<Transform>().ToList()) DestroyNow(child.gameObject);
                // OnDestroy is sent without the OnDisable that Unity sends first to the enabled
                // scripts of an active object.
                foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Guard(() => Send(b, "OnDestroy"));
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                live.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken) Guard(() => Send(b, "OnDestroy"));
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>Awake and OnEnable for an object that has just become active, then its active children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform.Cast<Transform>().ToList())
                if (child.gameObject.activeSelf && !child.gameObject.destroyed) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Guard(() => Send(b, "Awake"));
            }
            if (b.enabled && !b.destroyed) Guard(() => Send(b, "OnEnable"));
        }

        /// <summary>Calls a message by name on one behaviour, private methods included; null when it has none.</summary>
        public static object Send(MonoBehaviour target, string method, params object[] args)
        {
            var key = (target.GetType(), method + "/" + args.Length);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                messages[key] = m;
            }
            try { return m?.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>Sends a message to every script of an object, as the physics messages are sent.</summary>
        internal static void SendAll(GameObject go, string method, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (b && b.awoken) Guard(() => Send(b, method, arg));
        }

        /// <summary>Runs game code as the engine does: an exception is logged and the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log("Exception: " + e.GetType().Name + ": " + e.Message + " at " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) { c.done = true; return; }
            c.resumeFrame = frameCount + 1;
            // Any yielded value other than WaitForSeconds, a nested IEnumerator or Coroutine
            // included, waits exactly one frame here, whereas Unity waits for a yielded coroutine
            // to finish and for WaitForEndOfFrame or WaitForFixedUpdate at their points in the
            // frame.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds - 1e-5f : 0;
        }

        /// <summary>Creates the public UnityEvent fields the engine's serializer would fill.</summary>
        internal static void CreateEvents(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()).Where(f => typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null))
                f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            // Only GameObjects can be copied in this stub; Unity also instantiates a component, by
            // copying its whole GameObject and returning the matching component of the copy, and a
            // ScriptableObject.
            if (!(original is GameObject source)) throw new ArgumentException("Instantiate: only GameObjects are copied here");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            bool wasAssets = makingAssets;
            makingAssets = false;
            GameObject copy;
            try { copy = Copy(source, map, pairs); } finally { makingAssets = wasAssets; }
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs)
                foreach (var f in SerializedFields(from.GetType()))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            foreach (var (from, to) in pairs.Where(p => p.from is Behaviour)) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            if (parent != null) copy.transform.SetParent(parent, worldSpace);
            if (position is Vector3 p) copy.transform.position = p;
            if (rotation is Quaternion r) copy.transform.rotation = r;
            if (copy.activeInHierarchy && !loading) Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { layer = source.layer, tag = source.tag, activeSelfValue = source.activeSelfValue };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in source.transform)
                Copy(child.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Events.UnityEventBase e: return e.CopyWith(o => map.TryGetValue(o, out var m2) ? m2 : o);
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                default: return value;
            }
        }

        /// <summary>Ends every object, clock and setting, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var g in live.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            live.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); scenes.Clear();
            sceneToLoad = null; activeScene = -1; frameCount = 0;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Resources.Clear();
            PlayerPrefs.Reload();
            Physics2D.Reset();
            Input.Reset();
            Debug.Lines.Clear();
            DG.Tweening.DOTween.Reset();
        }
    }
}
