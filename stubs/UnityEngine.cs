// Stand-in for the Unity engine: only the part of UnityEngine that the scripts in src/ call, and a small player loop
// (Engine) that does the Unity player's work of running them. It is not the engine and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class ScriptableObject { }

    public class Texture2D { }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 in this stub; in Unity it is the measured time of the last frame.
        /// </summary>
        public static readonly float deltaTime = 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, where Unity reports the real screen or window size.
        /// </summary>
        public static readonly int width = 1920, height = 1080;
    }

    public static class Random
    {
        static readonly System.Random random = new();

        /// <summary>
        /// Excludes max, since NextDouble stays below 1, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>
    /// Keys are kept as text in a file that Save writes and that is read at first use.
    /// </summary>
    public static class PlayerPrefs
    {
        static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity-stand-in", "PlayerPrefs.txt");
        static Dictionary<string, string> keys;

        /// <summary>
        /// Stand-in only: the file the keys are kept in; setting it reads them anew at next use.
        /// </summary>
        public static string FilePath { get => filePath; set { filePath = value; keys = null; } }

        static Dictionary<string, string> Keys => keys ??= File.Exists(filePath)
            ? File.ReadAllLines(filePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new();

        public static bool HasKey(string key) => Keys.ContainsKey(key);
        public static int GetInt(string key) => int.Parse(Keys.GetValueOrDefault(key, "0"), CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.Parse(Keys.GetValueOrDefault(key, "0"), CultureInfo.InvariantCulture);
        public static void SetInt(string key, int value) => Keys[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Keys[key] = value.ToString("R", CultureInfo.InvariantCulture);

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllLines(filePath, Keys.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public class Transform
    {
        public GameObject gameObject;
        public Transform parent;
        /// <summary>
        /// A plain field here, so moving a parent does not move its children, unlike Unity, where
        /// position is in world space.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new(1, 1, 1);
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform = new();
        internal readonly List<Component> components = new();

        /// <summary>
        /// Stand-in only: a prefab is made with inScene false and stays out of the scene.
        /// </summary>
        public GameObject(string name, GameObject parent = null, bool inScene = true)
        {
            this.name = name;
            transform.gameObject = this;
            transform.parent = parent?.transform;
            if (inScene) Engine.Scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity sends Awake at once to a component added to an active object; here Awake is sent
        /// only by Engine.Load.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new() { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.Shown().FirstOrDefault(o => o.name == name);

        /// <summary>
        /// An unknown tag gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Shown().Where(o => o.tag == tag).ToArray();
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject copy)
        {
            Component component = (Component)MemberwiseClone();
            component.gameObject = copy;
            return component;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Copies get no Awake here, only Start at the next Frame, while Unity sends Awake to
            // an active copy at once.
            GameObject copy = new(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            copy.components.AddRange(original.components.Select(component => component.CopyTo(copy)));
            return copy;
        }

        /// <summary>
        /// Removes the object at once; Unity destroys it only after the current frame's updates.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.Scene.Remove(obj);
    }

    public class Material
    {
        public Color color = new(1, 1, 1, 1);
    }

    public class SpriteRenderer : Component
    {
        public Material material = new();
        public Color color = new(1, 1, 1, 1);
        public int sortingOrder;

        internal override Component CopyTo(GameObject copy)
        {
            SpriteRenderer renderer = (SpriteRenderer)base.CopyTo(copy);
            renderer.material = new Material { color = material.color };
            return renderer;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    /// <summary>
    /// Stand-in only: the Unity player's loop. It sends the engine's messages, found by name as the engine does, to
    /// the behaviours of active objects, runs coroutines and clicks; what a handler throws is printed and the loop
    /// goes on.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> Scene = new();
        static readonly HashSet<MonoBehaviour> started = new();
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new();

        public static void Reset()
        {
            Scene.Clear();
            started.Clear();
            routines.Clear();
        }

        internal static List<GameObject> Shown() => Scene.Where(o => o.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() => Shown().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Awake, once the scene has been built and wired.
        /// </summary>
        public static void Load()
        {
            foreach (MonoBehaviour behaviour in Behaviours()) Send(behaviour, "Awake");
        }

        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(started.Add)) Send(behaviour, "Start");
            foreach (MonoBehaviour behaviour in Behaviours()) Send(behaviour, "Update");
            foreach (var running in routines.ToList())
            {
                if (!Shown().Contains(running.owner.gameObject) || !Step(running.routine)) routines.Remove(running);
            }
        }

        /// <summary>
        /// Runs the frames that fill the given time.
        /// </summary>
        public static void Wait(float seconds)
        {
            for (float time = 0; time < seconds; time += Time.deltaTime) Frame();
        }

        public static void Click(GameObject obj)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, "OnMouseDown");
        }

        public static void EndEdit(TMPro.TMP_InputField field, string text)
        {
            field.text = text;
            field.onEndEdit.Invoke();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Step(routine)) routines.Add((owner, routine));
        }

        static bool Step(IEnumerator routine)
        {
            bool more = false;
            Run(() => more = routine.MoveNext());
            return more;
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null) Run(() => method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null));
        }

        internal static void Run(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new();

        public void AddListener(Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (Action call in calls) Engine.Run(call);
        }
    }
}
