// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that this project's
// scripts, its framework, the start (example/) and the tests call, written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        internal Object CloneRaw() => (Object)MemberwiseClone();

        private static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original is Component c ? c.gameObject : original as GameObject;
            var copy = source.Clone(parent);
            copy.Awaken();
            return original is Component ? (T)(Object)copy.GetComponent(original.GetType()) : (T)(Object)copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, while Unity defers it to the end of the frame; a
            // Transform is silently ignored, where Unity logs an error.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform))
            {
                Engine.Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : (GameObject)target;
            var root = go.transform;
            while (root.parent != null) root = root.parent;
            root.gameObject.ownScene = Engine.dontDestroy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene ownScene;
        internal bool placeholder;
        private bool _active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            ownScene = Engine.activeScene;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => transform.parent == null ? ownScene : transform.parent.gameObject.scene;

        public void SetActive(bool value)
        {
            _active = value;
            // Only Awake runs here; Unity also sends OnEnable and OnDisable when the active state
            // changes.
            if (value && activeInHierarchy) Awaken();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) c.Awaken();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            // A placeholder object grows any missing concrete component on request, where Unity's
            // GetComponent returns null.
            if (placeholder && !typeof(T).IsInterface && !typeof(T).IsAbstract && typeof(Component).IsAssignableFrom(typeof(T)))
                return (T)(object)AddComponent(typeof(T));
            return default;
        }

        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(components.OfType<T>());
            foreach (var child in transform.children) child.gameObject.Collect(list, includeInactive);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
            foreach (var go in child.gameObject.Tree())
                yield return go;
        }

        internal void Awaken()
        {
            foreach (var go in Tree())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList()) c.Awaken();
            }
        }

        internal GameObject Clone(Transform parent)
        {
            // The copy keeps the plain name, whereas Unity appends "(Clone)" to an instantiated
            // object's name.
            var copy = new GameObject(name) { _active = _active, placeholder = placeholder };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components.Skip(1))
            {
                var cc = (Component)c.CloneRaw();
                cc.gameObject = copy;
                cc.awoken = cc.started = false;
                copy.components.Add(cc);
            }
            foreach (var child in transform.children) child.gameObject.Clone(copy.transform);
            if (parent != null) copy.transform.SetParent(parent, false);
            return copy;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var go in Tree().Reverse().ToList())
            {
                foreach (var c in go.components) Engine.Send(c, "OnDestroy");
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
                Engine.objects.Remove(go);
            }
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal void Awaken()
        {
            // Not while a scene is being built (Awake follows its build), nor for assets outside a scene.
            if (awoken || destroyed || Engine.building || gameObject.scene == null) return;
            awoken = true;
            Engine.Send(this, "Awake");
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Quaternion localRotation
        {
            get => new Quaternion { eulerAngles = localEulerAngles };
            set => localEulerAngles = value.eulerAngles;
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // Adds the parent's position only, ignoring the parent's rotation and scale, which
            // Unity applies through the full parent transform.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            var sceneBefore = gameObject.scene;
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            if (newParent == null) gameObject.ownScene = sceneBefore;
            if (worldPositionStays) position = world;
            if (gameObject.activeInHierarchy) gameObject.Awaken();
        }

        /// <summary>
        /// Finds a descendant by '/'-separated names. Art and prefab content are not here, so a
        /// missing path is made as blank placeholder objects (see README).
        /// </summary>
        public Transform Find(string path)
        {
            // Unity returns null for a path that matches no descendant.
            var current = this;
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                var next = current.children.FirstOrDefault(t => t.name == part);
                if (next == null)
                {
                    next = new GameObject(part) { placeholder = true }.transform;
                    next.SetParent(current, false);
                }
                current = next;
            }
            return current;
        }
    }

    public class RectTransform : Component
    {
        public Rect rect;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Camera : Behaviour { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
    }

    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }

    public class ParticleSystem : Component
    {
        public ParticleSystemScalingMode scalingMode { get; set; } = ParticleSystemScalingMode.Local;
    }

    public class AudioClip : Object { }

    public class Material : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        /// <summary>
        /// Stays true until Stop is called, whereas Unity clears it when the clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[sound] play " + clip?.name);
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("[sound] stop " + clip?.name);
            isPlaying = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed of 7 gives every run the same sequence, unlike Unity, whose generator is
        /// seeded differently each run.
        /// </summary>
        internal static System.Random source = new System.Random(7);
        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float deltaTime => Engine.DeltaTime;
        public static float time => (float)(Engine.frameCount * (double)Engine.DeltaTime);
    }

    public static class Application
    {
        /// <summary>
        /// Settable here, while Unity's property is read-only.
        /// </summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.GetFullPath("data");
        public static event Action quitting;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitting?.Invoke();
        }
    }

    public static class Resources
    {
        /// <summary>Art and sounds are not here: a blank object of that name.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Unity returns null for a path with no asset.
            var obj = (T)Activator.CreateInstance(typeof(T), true);
            obj.name = path;
            return obj;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so AddComponent adds no required component, unlike Unity.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>Static methods that the engine calls once the first scene has loaded.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
