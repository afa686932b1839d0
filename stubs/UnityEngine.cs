// Stand-in for the Unity engine (UnityEngine): only the members the scripts call. The engine's own
// work (frames, scenes, prefabs) is done by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set => objectName = value;
        }

        public static GameObject Instantiate(GameObject original)
        {
            // This reruns the prefab's factory, or makes an empty object, instead of copying the
            // original's components and field values as Unity does.
            var go = original.factory?.Invoke() ?? new GameObject(original.name);
            go.factory = original.factory;
            return go;
        }

        public static void Destroy(Object obj) => Host.destroys.Add(obj);
    }

    public class GameObject : Object
    {
        internal Func<GameObject> factory;
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
        }

        /// <summary>
        /// Only the flag changes: Host still steps behaviours of inactive objects and AddComponent
        /// runs Awake on them, which Unity does not.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : class => components.Find(c => c is T) as T;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && !Host.loading)
            {
                Host.behaviours.Add(b);
                type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localEulerAngles;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        /// <summary>
        /// A plain field here, not Unity's world position derived from the parents.
        /// </summary>
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal List<(string method, float time)> invokes = new List<(string, float)>();
        internal List<IEnumerator> coroutines = new List<IEnumerator>();
        internal bool started;

        public void Invoke(string methodName, float time) => invokes.Add((methodName, time));
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.0}, {y:0.0})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
        public Vector3 eulerAngles;

        // Rotations in the screen plane: the angle about z that turns one direction into the other.
        public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            var deg = (Math.Atan2(toDirection.y, toDirection.x) - Math.Atan2(fromDirection.y, fromDirection.x)) * 180 / Math.PI;
            eulerAngles = new Vector3(0, 0, (float)((deg % 360 + 360) % 360));
        }
    }

    public class Camera
    {
        public static Camera main = new Camera();
        public Vector2 screenCenter = new Vector2(540, 960);
        public float pixelsPerUnit = 100;

        // A top-down projection: world x,z to screen x,y.
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(screenCenter.x + p.x * pixelsPerUnit, screenCenter.y + p.z * pixelsPerUnit, 0);
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Camera, size and pivot are ignored and the result is always true, unlike Unity,
            // which returns false when the point misses the rectangle's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public static class Random { }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Application
    {
        public static string persistentDataPath = Path.GetFullPath("save");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Animator : Component
    {
        public string state;
        /// <summary>
        /// Only the state name is recorded; no animation runs.
        /// </summary>
        public void Play(string stateName) => state = stateName;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                // No matching file throws here, where Unity's Resources.Load returns null.
                var file = Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*")[0];
                return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
            }
            if (typeof(T) == typeof(GameObject))
            {
                if (!Host.prefabs.TryGetValue(path, out var factory))
                {
                    // An unregistered prefab path still gives a new empty object, where Unity
                    // returns null.
                    return new GameObject(path) as T;
                }
                var loading = Host.loading;
                Host.loading = true;
                var prefab = factory();
                Host.loading = loading;
                prefab.factory = factory;
                return prefab as T;
            }
            // Any other type gets a Sprite named by the path, or null after the cast when T is not
            // a Sprite.
            return new Sprite { name = path } as T;
        }
    }

    public class SerializeField : Attribute { }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public abstract class PropertyAttribute : Attribute { }
}
