/*
 * Runs the framework's per-scene lifecycle and its shared services. FrameRoot boots once, creates
 * the singletons and a root that lives across scenes, and at each scene load registers entities
 * and listener methods, binds and hides windows, then starts scene components. At unload it ends
 * those components, tells the windows, and drops that scene's windows, tasks and destroyed
 * registrations. ListenerFrameComponent keeps one component per class name that has marked methods
 * and invokes them by reflection. SceneLoadFrameComponent loads a scene asynchronously and reports
 * progress, while FrameRoot.Update runs the tasks that U_AddTask puts in the shared list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace RenviVel
{
    /// <summary>
    /// Calls the [AddListenerEvent] methods of the loaded scene's components by class and method
    /// name; the G_ wrappers go through it.
    /// </summary>
    public class ListenerFrameComponent
    {
        /// <summary>
        /// Instance methods, public or private, so a private listener method is found; static
        /// methods are not.
        /// </summary>
        private const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static ListenerFrameComponent Instance { get; internal set; } = new ListenerFrameComponent();
        private readonly Dictionary<string, MonoBehaviour> listeners = new Dictionary<string, MonoBehaviour>();

        internal void Register(MonoBehaviour component)
        {
            // A component registers only if it has at least one marked method. The key is the
            // class name, so a later component of the same class replaces the earlier one.
            if (component.GetType().GetMethods(Methods).Any(m => m.IsDefined(typeof(AddListenerEventAttribute))))
                listeners[component.GetType().Name] = component;
        }

        internal void DropDestroyed()
        {
            // The `!` test is Unity's destroyed-object check. Keys are collected into a list first
            // because a dictionary cannot be changed while it is being enumerated.
            foreach (var key in listeners.Where(p => !p.Value).Select(p => p.Key).ToList()) listeners.Remove(key);
        }

        private object Execute(string componentName, string methodName, params object[] args)
        {
            if (listeners.TryGetValue(componentName, out var component) && component)
            {
                // The method is looked up by name alone, and only a marked method is run, so an
                // unmarked method of that name is refused.
                var method = component.GetType().GetMethod(methodName, Methods);
                if (method != null && method.IsDefined(typeof(AddListenerEventAttribute)))
                    return method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            // An unknown class, a destroyed component and an unmarked or missing method all end
            // here with null.
            Debug.LogError("事件未注册:" + componentName + "." + methodName);
            return null;
        }

        public void ExecuteEvent(string componentName, string methodName)
        {
            Execute(componentName, methodName);
        }

        public void ExecuteEvent<T>(string componentName, string methodName, T arg0)
        {
            Execute(componentName, methodName, arg0);
        }

        public TResult ExecuteReturnEvent<TResult>(string componentName, string methodName)
        {
            // A null result or one of another type gives default, e.g. false when TResult is bool.
            return Execute(componentName, methodName) is TResult result ? result : default;
        }

        public TResult ExecuteReturnEvent<T1, T2, T3, TResult>(string componentName, string methodName, T1 arg0, T2 arg1,
            T3 arg2)
        {
            return Execute(componentName, methodName, arg0, arg1, arg2) is TResult result ? result : default;
        }
    }

    public class SceneLoadFrameComponent
    {
        public static SceneLoadFrameComponent Instance { get; internal set; } = new SceneLoadFrameComponent();

        /// <summary>
        /// Loads the scene; while it loads, each IHotFixAssetBundleLoadProgress of the scene being
        /// left is told the progress, from 0 to 1.
        /// </summary>
        public async UniTask SceneLoad(string sceneName, LoadSceneMode mode)
        {
            // Collected once, before loading, from the scene that is active at that moment, so
            // views in the incoming scene are not told.
            var views = DataFrameComponent.Hierarchy_GetAllObjectsInScene<IHotFixAssetBundleLoadProgress>();
            var operation = SceneManager.LoadSceneAsync(sceneName, mode);
            while (!operation.isDone)
            {
                foreach (var view in views) view.AssetBundleLoadProgress(operation.progress);
                await UniTask.NextFrame();
            }
            // After the loop, 1 is sent once, so listeners always see completion even though
            // Unity's reported progress may stop short of 1.
            foreach (var view in views) view.AssetBundleLoadProgress(1);
        }
    }

    /// <summary>
    /// The framework's own object, living across scenes: at each scene's load it registers the
    /// entities and listener methods, binds the windows and starts the scene components; at its
    /// unload it ends them. Its Update runs the tasks of U_AddTask.
    /// </summary>
    public class FrameRoot : MonoBehaviour
    {
        internal class FrameTask
        {
            public FrameBehaviour owner;
            public string name;
            public float interval;
            public int count;
            /// <summary>
            /// runs counts onUpdate calls toward count, and elapsed is game time carried over since
            /// the last run.
            /// </summary>
            public int runs;
            public float elapsed;
            public UnityAction onEnd;
            public UnityAction onUpdate;
        }

        internal static readonly List<BaseWindow> windows = new List<BaseWindow>();
        internal static readonly List<FrameTask> tasks = new List<FrameTask>();
        /// <summary>
        /// Each loaded scene's snapshot of components, kept so that unload can end exactly those
        /// components.
        /// </summary>
        private static readonly Dictionary<Scene, List<MonoBehaviour>> scenes = new Dictionary<Scene, List<MonoBehaviour>>();

        [RuntimeInitializeOnLoadMethod]
        private static void Boot()
        {
            // Static lists survive between boots, so they are cleared before anything registers.
            windows.Clear();
            tasks.Clear();
            scenes.Clear();
            EntityFrameComponent.Instance = new EntityFrameComponent();
            ListenerFrameComponent.Instance = new ListenerFrameComponent();
            RuntimeDataFrameComponent.Instance = new RuntimeDataFrameComponent();
            var root = new GameObject("RenviVel");
            // Keeps the root, its AudioSource and the task Update alive across scene loads.
            DontDestroyOnLoad(root);
            root.AddComponent<FrameRoot>();
            AudioFrameComponent.Instance = new AudioFrameComponent { effect = root.AddComponent<AudioSource>() };
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
            // The scene already active at boot is handled here as a Single load, because the
            // subscriptions above only catch later loads.
            OnSceneLoaded(SceneManager.GetActiveScene(), LoadSceneMode.Single);
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // true includes inactive objects, so hidden windows and entities are found.
            var components = scene.GetRootGameObjects()
                .SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true)).ToList();
            scenes[scene] = components;
            // Entities and listeners of the whole scene are registered before any window binds or
            // component starts, so these can look up anything in the same scene. Windows are
            // hidden after binding, and StartComponent comes last.
            foreach (var entity in components.OfType<EntityItem>()) entity.AddToEntityList();
            foreach (var component in components) ListenerFrameComponent.Instance.Register(component);
            foreach (var window in components.OfType<BaseWindow>())
            {
                windows.Add(window);
                window.Bind();
                window.gameObject.SetActive(false);
            }
            foreach (var sceneComponent in components.OfType<SceneComponent>()) sceneComponent.StartComponent();
        }

        private static void OnSceneUnloaded(Scene scene)
        {
            // A scene with no snapshot is ignored.
            if (!scenes.Remove(scene, out var components)) return;
            foreach (var sceneComponent in components.OfType<SceneComponent>()) sceneComponent.EndComponent();
            foreach (var window in components.OfType<BaseWindow>()) window.OnViewDestroy();
            windows.RemoveAll(components.Contains);
            // Tasks owned by this scene's components are removed without calling onEnd.
            tasks.RemoveAll(task => components.Contains(task.owner));
            EntityFrameComponent.Instance.DropDestroyed();
            ListenerFrameComponent.Instance.DropDestroyed();
        }

        private void Update()
        {
            // The list is copied because callbacks may add or remove tasks. The Contains test
            // below skips a task that an earlier callback removed during this frame.
            foreach (var task in tasks.ToList())
            {
                // A destroyed owner drops its task without onEnd.
                if (!task.owner)
                {
                    tasks.Remove(task);
                    continue;
                }
                task.elapsed += Time.deltaTime;
                // The small tolerance lets float sums that land just under the interval count,
                // e.g. five frames of 0.1 toward 0.5. At most one run happens per frame: with
                // interval 1 and a 2.5 s frame, it runs once and 1.5 is carried over.
                if (task.elapsed + 0.0001f < task.interval || !tasks.Contains(task)) continue;
                // Subtracting rather than zeroing keeps the remainder, so runs do not drift later.
                task.elapsed -= task.interval;
                task.runs++;
                Run(task.onUpdate);
                // Count 0 never ends. onEnd runs only if the task was still listed, since onUpdate
                // may already have removed it through U_RemoveTask.
                if (task.count > 0 && task.runs >= task.count && tasks.Remove(task)) Run(task.onEnd);
            }
        }

        private static void Run(UnityAction action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                // A failing callback is logged, so the remaining tasks still run this frame.
                Debug.LogError(e);
            }
        }
    }
}
