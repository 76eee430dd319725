// Stand-in for the Unity engine, which is not rebuilt here: only the Unity 4 members that the
// game's scripts, the player and the tests call, each doing its plain work, plus Engine, the frame
// loop and scene list that Unity's player would drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static List<GameObject> objects = new List<GameObject>();
        public static List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<Object> destroyed = new List<Object>();
        internal static AsyncOperation loading;
        internal static double time;
        public static bool quitting;

        // Back to a fresh start: no scene, no prefs, time running, full volume.
        public static void Reset()
        {
            objects = new List<GameObject>();
            invokes.Clear();
            loading = null;
            quitting = false;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            PlayerPrefs.DeleteAll();
        }

        // One frame of 1/30 s: due Invokes, Start, Update, motion, then what Destroy named.
        public static void Frame()
        {
            Input.NextFrame();
            // Every frame is a fixed 1/30 s times timeScale; Unity's deltaTime follows the real
            // frame time.
            Time.deltaTime = Time.timeScale / 30f;
            time += Time.deltaTime;
            var scene = objects;
            foreach (var call in invokes.Where(i => i.due <= time + 1e-4).ToList())
            {
                invokes.Remove(call);
                Call(call.target, call.method);
            }
            var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (!b.started && Live(b, scene)) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours)
                if (b.started && Live(b, scene)) Call(b, "Update");
            if (objects != scene) return;
            // Motion is only velocity times deltaTime, with no gravity, drag or collisions as in
            // Unity's physics.
            foreach (var o in objects.Where(o => o.activeInHierarchy && o.rigidbody != null))
                o.transform.position = o.transform.position + o.rigidbody.velocity * Time.deltaTime;
            objects.RemoveAll(o => o.transform.Chain().Any(t => destroyed.Contains(t.gameObject)));
            invokes.RemoveAll(i => !objects.Contains(i.target.gameObject));
            destroyed.Clear();
            // Progress grows a fixed 0.25 a frame, so every async load ends on its fourth frame;
            // Unity's follows the real load.
            if (loading != null && (loading.progress += 0.25f) >= 1)
            {
                var done = loading;
                Application.LoadLevel(done.level);
                done.isDone = true;
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 30); i++) Frame();
        }

        static bool Live(MonoBehaviour b, List<GameObject> scene) => objects == scene && b.enabled && b.gameObject.activeInHierarchy;

        public static void Call(MonoBehaviour b, string method, params object[] args)
        {
            try { b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }

    public class Object
    {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            // Children are not copied, the rotation is ignored and the copied Transform keeps the
            // original's parent; Unity copies the whole hierarchy and gives the clone no parent.
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.components = source.components.Select(c => c.CloneTo(copy)).ToList();
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// Destroying a component does nothing here, since only destroyed GameObjects are removed;
        /// Unity removes the component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyed.Add(obj);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        public GameObject gameObject => this;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Animation animation => GetComponent<Animation>();
        public bool activeInHierarchy => transform.Chain().All(t => t.gameObject.activeSelf);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component CloneTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// Position is always world position and ignores the parent, so children do not move with
        /// it as in Unity.
        /// </summary>
        public Transform parent;
        public Transform root => Chain().Last();
        internal IEnumerable<Transform> Chain() { for (var t = this; t != null; t = t.parent) yield return t; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float d = Distance(current, target);
            return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
        }
    }

    /// <summary>
    /// Identity here is all zeros, where Unity's is (0, 0, 0, 1).
    /// </summary>
    public struct Quaternion { public static Quaternion identity = new Quaternion(); }
    public class Rigidbody : Component { public Vector3 velocity; }
    public class Collider : Component { }
    public class Collision { public Collider collider; }
    public class AudioSource : Behaviour { }
    public class AudioListener : Behaviour { public static float volume = 1; }
    public class AnimationClip : Object { }
    public class AnimationState { public WrapMode wrapMode; }
    public enum WrapMode { PingPong }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        public AnimationState this[string name] => states[name];
        public bool isPlaying => playing != null;
        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState();
        /// <summary>
        /// A clip plays until Stop or another CrossFade; Unity's ends by itself when a clip that
        /// does not loop is over.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => playing = states.ContainsKey(animation) ? animation : null;
        public void Stop() => playing = null;
    }

    // Ints by key in memory; with a file named, read from it at start and written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs = new Dictionary<string, int>();
        static string file;

        public static void Open(string path)
        {
            file = path;
            if (File.Exists(path))
                foreach (var pair in File.ReadAllLines(path).Select(l => l.Split('=')).Where(p => p.Length == 2))
                    prefs[pair[0].Trim()] = int.Parse(pair[1]);
        }

        public static int GetInt(string key) => prefs.TryGetValue(key, out int value) ? value : 0;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
            // Each change is written to the file at once; Unity writes prefs to disk on quit or
            // Save.
            if (file != null) File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static List<KeyCode> released = new List<KeyCode>(), up = new List<KeyCode>();
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        // A key released now reads as up in the next frame only.
        public static void Release(KeyCode key) => released.Add(key);
        internal static void NextFrame() { up = released; released = new List<KeyCode>(); }
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
        internal int level;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static int loadedLevel;
        public static string loadedLevelName => Engine.scenes[loadedLevel].name;

        public static void LoadLevel(string name)
        {
            int index = IndexOf(name);
            if (index >= 0) LoadLevel(index);
        }

        // Every object of the loaded scene gives way to the new scene's; static fields stay.
        public static void LoadLevel(int index)
        {
            Engine.objects = new List<GameObject>();
            Engine.invokes.Clear();
            Engine.loading = null;
            loadedLevel = index;
            Engine.scenes[index].build();
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            int index = IndexOf(name);
            return index < 0 ? null : Engine.loading = new AsyncOperation { level = index };
        }

        static int IndexOf(string name)
        {
            int index = Engine.scenes.FindIndex(s => s.name == name);
            if (index < 0) Console.Error.WriteLine("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return index;
        }

        public static void Quit() { Console.WriteLine("Application.Quit"); Engine.quitting = true; }
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Screen { public static int sleepTimeout; }
    public sealed class SleepTimeout { public const int NeverSleep = -1; }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { public float fillAmount = 1; }
    public class Text : Behaviour { public string text; }
}
