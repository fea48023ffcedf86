// Stand-in for the Unity engine's loop (the stand-in's own API, not Unity's): scenes are registered
// as code that builds them, since scene files are not written here; a frame step runs Start, the
// awaited delays, Update and the trigger check in Unity's order. Single-threaded and repeatable.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FramesPerSecond = 50;
        public const float DeltaTime = 1f / FramesPerSecond;
        internal static long frameCount;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static Scene activeScene = new Scene("Untitled");
        internal static Scene dontDestroy = new Scene("DontDestroyOnLoad");
        internal static bool building;
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static readonly List<(double due, Action done)> waits = new List<(double, Action)>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static HashSet<(BoxCollider, Collider)> inside = new HashSet<(BoxCollider, Collider)>();
        private static readonly EngineContext context = new EngineContext();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static double Now => frameCount / (double)FramesPerSecond;

        /// <summary>Registers the code that builds a scene, in place of Unity's scene file.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Starts the player: a clean engine, the first scene, then the
        /// [RuntimeInitializeOnLoadMethod] methods of the script assemblies, as Unity runs them after the
        /// first scene loads.</summary>
        public static void Boot(string firstScene)
        {
            Reset();
            Activate(firstScene, LoadSceneMode.Single);
            var engine = typeof(Engine).Assembly.GetName().Name;
            var methods = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == engine))
                .SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)));
            foreach (var m in methods) m.Invoke(null, null);
        }

        /// <summary>Drops every object, scene, pending load and wait, and the scene events.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            loads.Clear();
            waits.Clear();
            inside.Clear();
            frameCount = 0;
            activeScene = new Scene("Untitled");
            dontDestroy = new Scene("DontDestroyOnLoad");
            SceneManager.ClearEvents();
            Random.source = new System.Random(7);
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Takes an object out of the scene: a prefab, an asset that code instantiates.</summary>
        public static void MakeAsset(GameObject prefab) => prefab.ownScene = null;

        /// <summary>Transform.Find without making placeholders: null where the path isn't there.</summary>
        public static Transform FindExisting(Transform root, string path)
        {
            var current = root;
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                current = current?.children.FirstOrDefault(t => t.name == part);
            }
            return current;
        }

        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds * FramesPerSecond); i++) Step();
        }

        public static void Step()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            frameCount++;
            foreach (var op in loads.ToList())
            {
                if (op.progress < 0.9f)
                {
                    // Progress goes 0.3, 0.6, 0.9 and the scene activates on the fourth frame;
                    // there is no allowSceneActivation to hold it back as Unity has.
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    continue;
                }
                loads.Remove(op);
                Activate(op.sceneName, op.mode);
                op.progress = 1;
                op.isDone = true;
            }
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var w in waits.Where(w => w.due <= Now + 1e-9).ToList())
            {
                waits.Remove(w);
                w.done();
            }
            foreach (var b in Behaviours().Where(b => b.started)) Send(b, "Update");
            CheckTriggers();
        }

        internal static void Wait(double seconds, Action done) => waits.Add((Now + seconds, done));

        internal static void Activate(string name, LoadSceneMode mode)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: it isn't registered");
                return;
            }
            var old = activeScene;
            if (mode == LoadSceneMode.Single)
            {
                // Single mode destroys only the previously active scene's roots here, while
                // Unity's Single mode unloads every loaded scene except DontDestroyOnLoad.
                foreach (var root in old.GetRootGameObjects()) root.DestroyTree();
                SceneManager.RaiseUnloaded(old);
            }
            // Every load, Additive included, makes the built scene the active one here; in Unity
            // an additively loaded scene doesn't become active.
            activeScene = new Scene(name);
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var root in activeScene.GetRootGameObjects()) root.Awaken();
            SceneManager.RaiseLoaded(activeScene, mode);
        }

        private static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.scene != null && o.activeInHierarchy).ToList()
                .SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.enabled && !b.destroyed).ToList();

        /// <summary>Calls a message method (Awake, Start, Update, OnTriggerEnter …) by name, private
        /// ones too, as Unity does; an exception is logged, as Unity's console does.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                  BindingFlags.DeclaredOnly);
                messages[key] = method;
            }
            if (method == null || method.GetParameters().Length != args.Length) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>A collider's position entering or leaving a trigger box. Colliders under one root
        /// move as one body and don't trigger each other.</summary>
        private static void CheckTriggers()
        {
            var colliders = objects.Where(o => o.scene != null && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider, Collider)>();
            foreach (var trigger in colliders.OfType<BoxCollider>().Where(b => b.isTrigger))
            foreach (var other in colliders)
            {
                if (other == trigger || Root(other) == Root(trigger)) continue;
                // The other collider is tested only as a point, its transform position, against
                // the box; Unity tests the two colliders' shapes for overlap and needs a Rigidbody
                // on one side.
                var d = other.transform.position - (trigger.transform.position + trigger.center);
                if (Math.Abs(d.x) <= trigger.size.x / 2 && Math.Abs(d.y) <= trigger.size.y / 2 &&
                    Math.Abs(d.z) <= trigger.size.z / 2)
                    now.Add((trigger, other));
            }
            foreach (var (trigger, other) in now.Except(inside))
            foreach (var b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(b, "OnTriggerEnter", other);
            foreach (var (trigger, other) in inside.Except(now).Where(p => colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
            foreach (var b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(b, "OnTriggerExit", other);
            inside = now;
        }

        private static Transform Root(Component c)
        {
            var t = c.transform;
            while (t.parent != null) t = t.parent;
            return t;
        }

        /// <summary>Like Unity's: an exception that leaves an async void method is logged.</summary>
        private class EngineContext : SynchronizationContext
        {
            /// <summary>
            /// Post runs the callback at once, inside the caller; Unity's context queues it for the
            /// main thread on a later pass of the player loop.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => Send(d, state);

            public override void Send(SendOrPostCallback d, object state)
            {
                try { d(state); }
                catch (Exception e) { Debug.LogError(e); }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        internal SceneManagement.LoadSceneMode mode;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// A class compared by reference here; Unity's Scene is a struct identified by a handle.
    /// </summary>
    public class Scene
    {
        internal Scene(string name) => this.name = name;
        public string name { get; }

        public GameObject[] GetRootGameObjects() =>
            Engine.objects.Where(o => o.transform.parent == null && o.ownScene == this).ToArray();
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event Events.UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => Engine.activeScene;

        /// <summary>
        /// Loads at once, within this call; Unity's LoadScene finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Engine.Activate(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation { sceneName = sceneName, mode = mode };
            Engine.loads.Add(op);
            return op;
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);
        internal static void RaiseUnloaded(Scene scene) => sceneUnloaded?.Invoke(scene);

        internal static void ClearEvents()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
