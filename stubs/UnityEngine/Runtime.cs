// Stand-in for Unity's runtime services (UnityEngine): Time, Input and Screen fed by the host,
// Application (an Android player), PlayerPrefs in a file, Debug on the console, Mathf, Random,
// Color and vectors, and the UnityEngine.Events types.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool held, released, releaseQueued;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && released; }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { queued.Add(key); }

        /// <summary>The host holds or releases the primary press at a screen height in pixels.</summary>
        public static void SetPress(bool pressed, float y)
        {
            if (held && !pressed) releaseQueued = true;
            held = pressed;
            // The pointer's x is always the middle of the screen, and only its height follows the
            // host. Unity tracks the pointer's real position.
            mousePosition = new Vector3(Screen.width / 2f, y, 0);
        }

        internal static void BeginFrame()
        {
            down.UnionWith(queued);
            queued.Clear();
            released = releaseQueued;
            releaseQueued = false;
        }

        internal static void EndFrame() { down.Clear(); released = false; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// This stub always reports Android. Unity reports the platform that the player actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// This is fixed at false. In Unity it is true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// This path can be set and starts as the working folder. In Unity it is read-only and
        /// chosen per platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = ".";
        /// <summary>
        /// This only sets the host's flag. Unity closes the player, and ignores the call in the
        /// editor.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string File() { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = System.IO.File.Exists(File()) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File())) : new Dictionary<string, string>();
                return prefs;
            }
        }

        /// <summary>
        /// Every change writes the whole file at once. Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, string value) { Prefs[key] = value; Save(); }
        public static void Save() { System.IO.File.WriteAllText(File(), JsonConvert.SerializeObject(Prefs)); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        /// <summary>
        /// Keys share one string store here. A key set by SetString with non-numeric text makes
        /// GetInt throw, whereas Unity keeps types apart and returns the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Prefs[key]) : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Prefs[key] : defaultValue; }
    }

    /// <summary>The log goes to standard error, so standard output holds only what the host prints.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }
}

namespace UnityEngine.Collections
{
    public sealed class ReadOnlyAttribute : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added in the scene (persistent) survive RemoveAllListeners and run first, and
    /// RemoveListener takes every copy of a listener, as in Unity.</summary>
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> persistent = new List<Delegate>(), runtime = new List<Delegate>();
        public void RemoveAllListeners() { runtime.Clear(); }
        protected void Add(Delegate d) { runtime.Add(d); }
        protected void Remove(Delegate d) { runtime.RemoveAll(r => r.Equals(d)); }
        protected List<Delegate> Snapshot() { var all = new List<Delegate>(persistent); all.AddRange(runtime); return all; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        /// <summary>What the scene's inspector wires: the host calls it when it builds the scene.</summary>
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void Invoke() { foreach (UnityAction a in Snapshot()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Snapshot()) a(arg0); }
    }
}
