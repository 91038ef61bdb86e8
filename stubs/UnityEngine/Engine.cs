// Stand-in for the Unity engine (UnityEngine): Time, Application, Debug, PlayerPrefs, Resources, yield instructions,
// device and input settings, attributes, and the host settings (EngineSettings) that point it at this machine.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    // Host settings: set by the host program or tests, or read from environment variables.
    public static class EngineSettings
    {
        // Folder of Application.persistentDataPath (PlayerPrefs file); env MMA_DATA_PATH.
        public static string PersistentDataPath = Environment.GetEnvironmentVariable("MMA_DATA_PATH")
            ?? Path.Combine(Path.GetTempPath(), "mma-gym-data");
        // The device's memory in MB (SystemInfo.systemMemorySize); this machine's unless a host sets another.
        public static int SystemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; frameCount = 0; }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, IPhonePlayer, Android }

    public static class Application
    {
        public static string persistentDataPath { get { Directory.CreateDirectory(EngineSettings.PersistentDataPath); return EngineSettings.PersistentDataPath; } }
        // The stand-in runs the scripts as the editor does.
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Quit and OpenURL only write a log line here; Unity closes the running player or opens
        /// the address in the system's browser.
        /// </summary>
        public static void Quit() { Debug.Log("[Application] Quit"); }
        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Logged(string condition, string stackTrace, LogType type) { if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Log does not raise Application.logMessageReceived here, and only LogError and
        /// LogException do; in Unity every Debug.Log call raises it as well.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); Application.Logged(message + "", "", LogType.Error); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); Application.Logged(e.Message, e.StackTrace, LogType.Exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
                return values;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
        internal static void Reset() { values = null; }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return EngineSettings.SystemMemorySize; } }
        // This machine stands for the device.
        public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName.ToLowerInvariant(); } }
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen { public static int sleepTimeout { get; set; } }

    public enum KeyCode { Space, Escape }
    public enum Space { World, Self }

    // No keyboard or mouse reaches the stand-in.
    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public static class Resources
    {
        // There are no assets here: each load gives a blank placeholder (a GameObject prefab unless asked otherwise).
        // Host API: the component that the project's prefab at a path holds (there are no prefab files here).
        public static readonly Dictionary<string, Type> PrefabComponents = new Dictionary<string, Type>();

        public static Object Load(string path) { return Load<GameObject>(path); }
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                var prefab = new GameObject(Path.GetFileName(path)) { isAsset = true };
                if (PrefabComponents.TryGetValue(path, out var component)) prefab.AddComponent(component);
                return (T)(Object)prefab;
            }
            // A text asset the game ships (under Resources/ beside the program) is read; any other is blank.
            var textFile = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // A missing text file gives a TextAsset with empty text, and other types get a
            // placeholder; Unity's Resources.Load returns null when nothing is found at the path.
            if (typeof(T) == typeof(TextAsset)) return (T)(Object)new TextAsset { name = path, text = File.Exists(textFile) ? File.ReadAllText(textFile) : "" };
            var blank = (T)EngineHost.Blank(typeof(T), path, null);
            if (blank != null) blank.name = path;
            return blank;
        }
        public static Object GetBuiltinResource(Type type, string path) { var o = (Object)EngineHost.Blank(type, path, null); if (o != null) o.name = path; return o; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
