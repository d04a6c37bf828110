// Stand-in for UnityEngine (Unity engine): Time, Input, KeyCode, Application, Debug, Resources, Screen, QualitySettings, Android and WWW classes
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return EngineLoop.deltaTime; } }
        public static float time { get { return (float)EngineLoop.time; } }
        /// <summary>
        /// Returns EngineLoop.FixedStep instead of the measured unscaled frame time Unity gives.
        /// </summary>
        public static float unscaledDeltaTime { get { return EngineLoop.FixedStep; } }
        public static float realtimeSinceStartup { get { return (float)EngineLoop.unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return EngineLoop.frameCount; } }
    }

    // Keys and axes are what the host injected for the current frame.
    public static class Input
    {
        internal static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Dictionary<string, float> pendingAxes = new Dictionary<string, float>(), axes = new Dictionary<string, float>();
        static HashSet<KeyCode> last = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            down = pending;
            pending = new HashSet<KeyCode>();
            up = new HashSet<KeyCode>(last);
            up.ExceptWith(down);
            axes = pendingAxes;
            pendingAxes = new Dictionary<string, float>();
        }
        internal static void EndFrame()
        {
            last = down;
            down = new HashSet<KeyCode>();
            axes = new Dictionary<string, float>();
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Same as GetKeyDown here: true only in the frame the key was injected, unlike Unity,
        /// where GetKey stays true every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>
        /// Like GetKey, this sees only keys injected this frame, not keys still held as in Unity.
        /// </summary>
        public static bool anyKey { get { return down.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        /// <summary>
        /// GetAxis here applies no smoothing, so both return the injected value; in Unity only
        /// GetAxisRaw skips smoothing.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        /// <summary>
        /// Always 0: no touches are ever reported.
        /// </summary>
        public static int touchCount { get { return 0; } }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        I = 105, O = 111, P = 112, U = 117, V = 118,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        JoystickButton0 = 330, JoystickButton1 = 331, Joystick1Button1 = 351
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(EngineLoop.PersistentDataPath); return EngineLoop.PersistentDataPath; }
        }
        public static string streamingAssetsPath { get { return EngineLoop.StreamingAssetsPath; } }
        public static RuntimePlatform platform
        {
            get
            {
                // Never reports an editor or mobile platform, only one of three desktop players
                // chosen by the host OS.
                return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
                    : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }
        public static void Quit() { EngineLoop.QuitRequested = true; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + (message ?? "Null")); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + (message ?? "Null")); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    // Prefabs and assets are not in the project: each path gives a blank placeholder of the asked
    // type named after the path's last part; a prefab is a blank GameObject outside the scene.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = (prefab ? "" : type.FullName) + ":" + path;
            if (!cache.TryGetValue(key, out Object o))
            {
                if (prefab)
                {
                    GameObject g = GameObject.MakeBlank(last, null);
                    EngineLoop.roots.Remove(g);
                    g.asset = true;
                    o = g;
                }
                else
                {
                    o = (Object)Activator.CreateInstance(type, true);
                    o.name = last;
                }
                cache[key] = o;
            }
            return prefab && type != typeof(Object) && type != typeof(GameObject) ? ((GameObject)o).GetComponent(type) : o;
        }
        /// <summary>
        /// Always an empty array, whatever the path, where Unity returns the assets found under it.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // Nothing is drawn, so the quality level changes nothing.
    public static class QualitySettings
    {
        public static void SetQualityLevel(int index) { }
    }

    // There is no Android here: making one throws, as Unity does off Android.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw NoAndroid(className); }
        internal static Exception NoAndroid(string className) { return new Exception("AndroidJavaClass '" + className + "': there is no Android VM here"); }
        public T GetStatic<T>(string fieldName) { throw NoAndroid(fieldName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NoAndroid(methodName); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
    }

    public class WWW : IDisposable
    {
        readonly Task<string> request;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            request = Task.Run(async () =>
            {
                using (var http = new HttpClient())
                {
                    HttpResponseMessage r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    r.EnsureSuccessStatusCode();
                    return await r.Content.ReadAsStringAsync();
                }
            });
        }
        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
        public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
        public void Dispose() { }
    }
}
