// Stand-in for Unity's player loop: the host builds objects, then Engine.Step runs one frame in
// the order that ../shared/STANDIN.md gives (input, Awake/Start, FixedUpdate, physics, Update,
// invokes and coroutines, tweens and directors, destroys and scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Scheduled> scheduled = new List<Scheduled>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<Action> frameEnd = new List<Action>();
        internal static readonly List<Func<bool>> animated = new List<Func<bool>>();
        internal static bool quit;
        static int frame;

        class Scheduled
        {
            public MonoBehaviour owner;
            public string invoke;
            public Coroutine coroutine;
            public double due;
            public int dueFrame;
        }

        internal static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed && !g.prefab);
        /// <summary>Host call: the scene's objects, active or not (prefabs left out).</summary>
        public static GameObject[] SceneObjects => Objects.ToArray();
        internal static IEnumerable<GameObject> Live => Objects.Where(g => g.activeInHierarchy).ToList();

        internal static void Register(GameObject g) => objects.Add(g);

        /// <summary>Host call: takes the object and its children out of the scene as a prefab.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.isPrefab = true;
            return g;
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
        public static void Step(float dt = 0.02f)
        {
            Input.BeginFrame();
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            frame++;

            var comps = Behaviours();
            // Awake runs here at the start of the next frame, not during AddComponent or
            // Instantiate as in Unity, so code right after adding a component runs before its
            // Awake.
            foreach (var mb in comps.Where(c => !c.awoken))
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            foreach (var mb in comps.Where(c => !c.started && c.enabled && !c.destroyed))
            {
                mb.started = true;
                Call(mb, "Start", null);
            }
            // FixedUpdate runs exactly once per frame with the frame's dt, unlike Unity, which
            // runs it zero or more times at a fixed timestep.
            Broadcast("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            Broadcast("Update");
            RunScheduled();
            foreach (var advance in animated.ToList())
                if (!advance()) animated.Remove(advance);
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            foreach (var a in frameEnd.ToList()) a();
            frameEnd.Clear();
        }

        /// <summary>Runs frames until the count is reached or Application.Quit is called.</summary>
        public static void Run(int frames, float dt = 0.02f)
        {
            for (int i = 0; i < frames && !quit; i++) Step(dt);
        }

        /// <summary>Destroys every object and resets time, input and scenes (not the game's statics).</summary>
        public static void Clear()
        {
            DestroyAll();
            objects.Clear();
            toDestroy.Clear();
            scheduled.Clear();
            frameEnd.Clear();
            animated.Clear();
            Physics2D.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            frame = 0;
            quit = false;
        }

        internal static void DestroyAll()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) MarkDestroyed(g);
        }

        static List<MonoBehaviour> Behaviours() => Live.SelectMany(g => g.All.OfType<MonoBehaviour>()).ToList();

        /// <summary>Sends a frame message to every started behaviour still enabled and active when its turn comes.</summary>
        static void Broadcast(string message)
        {
            foreach (var mb in Behaviours().Where(c => c.started))
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message, null);
        }

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a message by name; false when the component has no such method.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object[] args)
        {
            var m = Find(mb.GetType(), name, args?.Length ?? 0);
            if (m == null) return false;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static void Schedule(MonoBehaviour owner, string name, float seconds) =>
            scheduled.Add(new Scheduled { owner = owner, invoke = name, due = Time.time + seconds });

        internal static void Cancel(MonoBehaviour owner, string name) =>
            scheduled.RemoveAll(s => s.owner == owner && s.invoke == name);

        internal static void Resume(MonoBehaviour owner, Coroutine co)
        {
            if (!co.routine.MoveNext()) return;
            var s = new Scheduled { owner = owner, coroutine = co, due = Time.time, dueFrame = frame + 1 };
            if (co.routine.Current is WaitForSeconds w)
            {
                s.due = Time.time + w.seconds;
                s.dueFrame = 0;
            }
            scheduled.Add(s);
        }

        static void RunScheduled()
        {
            foreach (var s in scheduled.ToList())
            {
                if (s.owner.destroyed) { scheduled.Remove(s); continue; }
                if (s.due > Time.time + 1e-6 || frame < s.dueFrame) continue;
                if (s.coroutine != null && !s.owner.gameObject.activeInHierarchy) continue;
                scheduled.Remove(s);
                if (s.invoke != null) Call(s.owner, s.invoke, null);
                else Resume(s.owner, s.coroutine);
            }
        }

        internal static void QueueDestroy(Object o) => toDestroy.Add(o);

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                MarkDestroyed(g);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent to the destroyed components, unlike Unity.
        /// </summary>
        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var child in g.transform.children.ToList()) MarkDestroyed(child.gameObject);
            objects.Remove(g);
        }

        /// <summary>Deep copy for Instantiate: components field by field, inner references remapped.</summary>
        internal static GameObject Copy(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name + (parent == null ? "(Clone)" : ""),
                source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.tag = source.tag;
            g.layer = source.layer;
            g.SetActive(source.activeSelf);
            map[source] = g;
            map[source.transform] = g.transform;
            if (parent != null) g.transform.SetParent(parent);
            g.transform.localScale = source.transform.localScale;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.All.Where(c => !(c is Transform)))
                map[c] = g.AddComponent(c.GetType());
            foreach (var child in source.transform.children) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            string stubs = typeof(Engine).Assembly.FullName;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly.FullName == stubs;
                    if (serialized && !f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            // Arrays are cloned, but a List or other collection keeps its reference, so the copy
            // shares it with the source. Unity's Instantiate gives a clone its own copy of a
            // serialized list.
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        internal static double time;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>Ends Engine.Run; a host loop reads Application.isQuitting.</summary>
        public static void Quit() => Engine.quit = true;
        public static bool isQuitting => Engine.quit;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";

        /// <summary>Host call: the builder that creates a scene's objects when it loads.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string name)
        {
            Engine.frameEnd.Add(() =>
            {
                Engine.DestroyAll();
                active = name;
                // An unregistered name throws KeyNotFoundException here, whereas Unity logs an
                // error and loads nothing.
                builders[name]();
            });
        }

        internal static void Reset() { builders.Clear(); active = ""; }
    }
}
