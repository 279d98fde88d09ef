// Stand-in for the Unity engine (UnityEngine with its UI, scene and social parts): only what the game's
// scripts and the example call. Engine.Step is the frame loop that the host advances on a simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public IEnumerator body; public float until; public int frame; public bool endOfFrame; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static float time;
        internal static string sceneToLoad;
        static int frame;

        internal static IEnumerable<T> Components<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();

        /// <summary>
        /// One frame: Awake, then Start of new behaviours, FixedUpdate and Update, the coroutines that are due,
        /// those waiting for the end of the frame, and last a scene load.
        /// </summary>
        public static void Step(float deltaTime)
        {
            time += deltaTime;
            frame++;
            var behaviours = Components<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.awoken)) { b.awoken = true; b.Call("Awake"); }
            foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; b.Call("Start"); }
            // FixedUpdate runs exactly once per frame in this stub, unlike Unity, which runs it on
            // its own fixed timestep.
            foreach (var b in behaviours) b.Call("FixedUpdate");
            foreach (var b in behaviours) b.Call("Update");
            Resume(r => !r.endOfFrame && r.frame < frame && time >= r.until);
            Resume(r => r.endOfFrame);
            Input.touches.Clear();
            if (sceneToLoad != null)
            {
                objects.Clear();
                routines.Clear();
                var build = SceneManager.scenes[sceneToLoad];
                sceneToLoad = null;
                build();
            }
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (var r in routines.Where(due).ToList())
            {
                routines.Remove(r);
                Run(r.body);
            }
        }

        internal static void Run(IEnumerator body)
        {
            if (!body.MoveNext()) return;
            // Only WaitForSeconds and WaitForEndOfFrame are read. Any other yield, including a
            // nested IEnumerator, just resumes on the next frame, whereas Unity runs a yielded
            // IEnumerator as a nested coroutine.
            routines.Add(new Routine
            {
                body = body,
                until = time + ((body.Current as WaitForSeconds)?.seconds ?? 0f),
                frame = frame,
                endOfFrame = body.Current is WaitForEndOfFrame
            });
        }
    }

    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object => Engine.Components<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Searches every object in creation order, inactive ones included, unlike Unity, which by
        /// default skips inactive children and searches depth first.
        /// </summary>
        public T GetComponentInChildren<T>() =>
            Engine.objects.Where(o => o.transform.IsChildOf(transform)).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position;

        public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
    }

    public class MonoBehaviour : Component
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal bool awoken, started;

        internal object Call(string methodName) => GetType().GetMethod(methodName, AnyInstance)?.Invoke(this, null);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));
        public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float time => Engine.time;
        /// <summary>
        /// Here realtimeSinceStartup is the simulated clock itself, unlike Unity, where it is
        /// wall-clock time unaffected by time scale; so WaitForSecondsRealtime waits on the
        /// simulated clock too.
        /// </summary>
        public static float realtimeSinceStartup => Engine.time;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
        public static Color Lerp(Color x, Color y, float t) =>
            new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;

        public Color Evaluate(float time)
        {
            var next = Array.FindIndex(colorKeys, k => k.time >= time);
            if (next <= 0) return colorKeys[next < 0 ? colorKeys.Length - 1 : 0].color;
            var last = colorKeys[next - 1];
            return Color.Lerp(last.color, colorKeys[next].color, (time - last.time) / (colorKeys[next].time - last.time));
        }
    }

    public class Light : Component { }

    public class AudioSource : Component
    {
        /// <summary>
        /// Only logs the object's name; no sound is played.
        /// </summary>
        public void Play() => Debug.Log("♪ " + gameObject.name);
    }

    public class Camera : Component
    {
        public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
        /// <summary>
        /// The ray is just the screen point, with no projection through the camera. Raycast then
        /// tests only its x and y against each box, ignoring depth and rotation.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = pos };
    }

    public struct Ray { public Vector3 origin; }

    public struct RaycastHit { public Transform transform; }

    public class BoxCollider : Component { public Vector3 size; }

    public static class Physics
    {
        /// <summary>Hits the first shown box collider that holds the ray's x and y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            var box = Engine.Components<BoxCollider>().FirstOrDefault(b =>
                Math.Abs(ray.origin.x - b.transform.position.x) <= b.size.x / 2 && Math.Abs(ray.origin.y - b.transform.position.y) <= b.size.y / 2);
            hitInfo = new RaycastHit { transform = box?.transform };
            return box != null;
        }
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector3 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Set by the host; they last one frame.</summary>
        public static readonly List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        /// <summary>
        /// Values live only in memory for this run, unlike Unity, which keeps them between runs.
        /// </summary>
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine($"{Time.time,7:F2}  {message}");
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class HideInInspectorAttribute : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowLeaderboardUI();
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What builds each scene, registered by the host.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>As in Unity, the scene changes at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component { public Color color = Color.white; }

    public class Button : Component
    {
        public bool interactable = true;
        /// <summary>
        /// In this stub onClick is a plain Action, whereas Unity's is a UnityEvent used through
        /// AddListener.
        /// </summary>
        public Action onClick;
    }
}
