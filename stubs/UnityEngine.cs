// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement), which no registry
// serves: a plain replacement that lets the game's scripts run outside the editor, with only the
// members that src/ and example/ call. Host is the Unity player's own part, driven by the host
// program: it holds the build's scenes and Resources and lets time pass.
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

        /// <summary>
        /// A fresh copy of original and its children under parent; references between the copied
        /// components point at the copies, as in Unity.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            var components = new List<Component>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Copy(source, parent, copies, components).name = source.name + "(Clone)";
            foreach (Component component in components)
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object target && copies.TryGetValue(target, out Object copy))
                        {
                            field.SetValue(component, copy);
                        }
                    }
                }
            }
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies, List<Component> components)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            copy.transform.SetParent(parent);
            foreach (Component component in source.components.Skip(1))  // the first is the transform
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
                components.Add(clone);
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                Copy(child.gameObject, copy.transform, copies, components);
            }
            return copy;
        }

        /// <summary>
        /// Takes the object out of its parent, and so out of the scene.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
            }
        }

        /// <summary>
        /// The components of type T on the loaded scene's active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.Scene.SelectMany(root => root.Tree()).Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>
        /// Every object here is a UI object, so its transform is a RectTransform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; it resumes on the next frame, or once its
        /// WaitForSeconds has passed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            float wakeAt = 0;
            bool Step(float deltaTime)
            {
                if (Host.time < wakeAt)
                {
                    return true;
                }
                if (!routine.MoveNext())
                {
                    return false;
                }
                if (routine.Current is WaitForSeconds wait)
                {
                    wakeAt = Host.time + wait.seconds;
                }
                return true;
            }
            if (Step(0))
            {
                Host.Run(Step);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Vertical)
            {
                sizeDelta.y = size;
            }
            else
            {
                sizeDelta.x = size;
            }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// From minInclusive up to, but not including, maxExclusive.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    /// <summary>
    /// Kept in memory while the program runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key) => values.TryGetValue(key, out object value) ? value as string ?? "" : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.Resources.TryGetValue(path, out Object asset) ? asset : null;
        }
    }

    public class Camera : Component
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    /// <summary>
    /// No sound device here: a source only keeps its volume.
    /// </summary>
    public class AudioSource : Component
    {
        public float volume = 1f;

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Scripts of a lower order are woken first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public readonly int order;

        public DefaultExecutionOrder(int order)
        {
            this.order = order;
        }
    }

    /// <summary>
    /// The Unity player's part: the build's scenes, each a builder of its root objects, by build
    /// index; the Resources by path; the loaded scene; and time, in frames of 0.02 s.
    /// </summary>
    public static class Host
    {
        public static readonly List<Func<GameObject[]>> Scenes = new List<Func<GameObject[]>>();
        public static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        public static GameObject[] Scene { get; private set; } = new GameObject[0];

        internal static float time;
        static int frame;
        static readonly List<Func<float, bool>> running = new List<Func<float, bool>>();

        /// <summary>
        /// Calls step each frame with the frame's time until it returns false.
        /// </summary>
        internal static void Run(Func<float, bool> step)
        {
            running.Add(step);
        }

        /// <summary>
        /// Replaces the loaded scene's objects, routines and tweens with the new scene's, then calls
        /// each script's Awake and then Start.
        /// </summary>
        internal static void Load(int sceneBuildIndex)
        {
            running.Clear();
            Scene = Scenes[sceneBuildIndex]();
            var scripts = Object.FindObjectsOfType<MonoBehaviour>()
                .OrderBy(script => script.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToList();
            foreach (string message in new[] { "Awake", "Start" })
            {
                foreach (MonoBehaviour script in scripts)
                {
                    script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
        }

        public static void Advance(float seconds)
        {
            for (int end = frame + (int)Math.Round(seconds / 0.02f); frame < end;)
            {
                frame++;
                time = frame * 0.02f;
                foreach (Func<float, bool> step in running.ToList())
                {
                    if (!step(0.02f))
                    {
                        running.Remove(step);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.Load(sceneBuildIndex);
        }
    }
}
