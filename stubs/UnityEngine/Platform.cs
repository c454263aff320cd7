// Stand-in for the phone and Unity's platform services: camera, screen, time, input (the
// accelerometer and keys), PlayerPrefs in memory, Resources, Application, Debug, Gizmos, and the
// Android bridge, whose current activity only prints each call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Orthographic; Camera.main is the active camera tagged "MainCamera".</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Live())
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        /// <summary>
        /// Ignores the camera's rotation and returns the input z unchanged; Unity turns the point
        /// with the camera and places it point.z in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            var halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3(transform.position.x + (point.x / Screen.width * 2 - 1) * halfWidth,
                transform.position.y + (point.y / Screen.height * 2 - 1) * orthographicSize, point.z);
        }
    }

    /// <summary>A portrait phone.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        /// <summary>
        /// Fixed at timeScale/60, so at scale 1 every frame lasts 1/60 s whatever the real time;
        /// Unity measures each frame.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
    }

    public enum KeyCode { F, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        /// <summary>The accelerometer; (0, -1, 0) is a phone held upright.</summary>
        public static Vector3 acceleration { get; set; } = new Vector3(0, -1, 0);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>Kept in memory; each change prints a line.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Console.WriteLine($"PlayerPrefs {key} deleted");
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            Console.WriteLine($"PlayerPrefs {key} = {value}");
        }
    }

    /// <summary>Prefabs and assets registered by the player.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            Engine.resources.TryGetValue(path, out var asset) ? asset as T : null;
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxEditor, Android }

    public static class Application
    {
        public static string version { get; set; }
        public static string identifier { get; set; }
        /// <summary>
        /// Always Android here; Unity reports the platform actually running, an editor value while
        /// in the editor.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        /// <summary>Prints a line; the player ends after it.</summary>
        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Records what is drawn, a line a shape.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => Engine.gizmos.Add($"line {(Vector2)from} {(Vector2)to} {color}");
        public static void DrawWireSphere(Vector3 center, float radius) =>
            Engine.gizmos.Add(FormattableString.Invariant($"sphere {(Vector2)center} {radius:0.00} {color}"));
    }

    /// <summary>The Android side: the current activity prints each call; a value call returns the type's default.</summary>
    public class AndroidJavaObject
    {
        readonly string _name;
        public AndroidJavaObject(string name) { _name = name; }

        public T GetStatic<T>(string field) =>
            field == "currentActivity" && typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default;

        public void Call(string method, params object[] args) => Print(method, args);
        public void CallStatic(string method, params object[] args) => Print(method, args);

        public T CallStatic<T>(string method, params object[] args)
        {
            Print(method, args);
            return default;
        }

        void Print(string method, object[] args) => Console.WriteLine($"Android {_name}.{method}({string.Join(", ", args)})");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
