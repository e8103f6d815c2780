// Stand-in for the Unity engine's runtime services: time, application paths, logging, device
// information, input, resources and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Plain writable fields that nothing in this stub advances, whereas in Unity the clock
        /// values are read-only and the engine steps them each frame.
        /// </summary>
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
    public enum SystemLanguage { English, Spanish, French, German, Italian, Portuguese, Russian, Japanese, Korean, Chinese, ChineseSimplified, ChineseTraditional, Unknown }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        /// <summary>The data folder comes from the setting ARCADE_DATA (default: ./data), so runs and tests keep their own.</summary>
        static string Root { get { return Path.GetFullPath(Environment.GetEnvironmentVariable("ARCADE_DATA") ?? "data"); } }
        public static string persistentDataPath { get { return Path.Combine(Root, "persistent"); } }
        public static string temporaryCachePath { get { return Path.Combine(Root, "cache"); } }
        public static string version = "1.0";
        /// <summary>
        /// Fixed at Android wherever the code runs, whereas Unity reports the platform it is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool isMobilePlatform = true;
        public static bool isConsolePlatform = false;
        public static bool isWebPlayer = false;
        public static bool isEditor = false;
        /// <summary>
        /// Only prints the address, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
        /// <summary>
        /// Only broadcasts OnApplicationQuit and nothing here ends the process, unlike Unity, which
        /// closes the player.
        /// </summary>
        public static void Quit() { Engine.Broadcast("OnApplicationQuit"); }
    }

    public class Logger { public bool logEnabled = true; }

    public static class Debug
    {
        public static Logger logger = new Logger();
        /// <summary>A development build when the setting ARCADE_DEBUG_BUILD is 1; otherwise a release build.</summary>
        public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("ARCADE_DEBUG_BUILD") == "1"; } }
        /// <summary>Every exception logged since the start, so a run or a test can see what failed.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static void Log(object message) { if (logger.logEnabled) Console.Error.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Log("warning: " + message); }
        public static void LogError(object message) { Log("error: " + message); }
        public static void LogException(Exception e) { exceptions.Add(e); Console.Error.WriteLine("exception: " + e); }
        /// <summary>
        /// Both draw nothing here, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0, bool depthTest = true) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0) { }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("ARCADE_DEVICE_ID") ?? "device-" + Environment.MachineName; } }
        public static string deviceModel = "Stand-in device";
        public static string operatingSystem = "Android OS";
        public static DeviceType deviceType = DeviceType.Handheld;
        public static int systemMemorySize = 2048;
        public static int maxTextureSize = 4096;
        public static int graphicsMemorySize = 512;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed writable values, unlike Unity, which reports the real display size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 320;
    }

    public class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
    public struct Matrix4x4 { }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json beside the program into a new object of the asked type.</summary>
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>
        /// Reads a loose JSON file rather than an asset built into the player; a missing file gives
        /// null, as in Unity.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), o);
            o.name = Path.GetFileName(path);
            return o;
        }
    }

    public static class JsonUtility
    {
        static readonly Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore
        };
        public static string ToJson(object o) { return Newtonsoft.Json.JsonConvert.SerializeObject(o, settings); }
        public static T FromJson<T>(string json) { return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json, settings); }
        public static void FromJsonOverwrite(string json, object o) { Newtonsoft.Json.JsonConvert.PopulateObject(json, o, settings); }

        /// <summary>Unity serializes public fields and [SerializeField] private ones, not properties.</summary>
        class FieldsResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type t)
            {
                var list = new List<System.Reflection.MemberInfo>();
                for (Type b = t; b != null && b != typeof(object) && b != typeof(Object); b = b.BaseType)
                    foreach (var f in b.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized) list.Add(f);
                return list;
            }
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, Newtonsoft.Json.MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    public enum KeyCode { None, Escape, Space, Return }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Keys released and pressed in the current frame; the start program sets them.</summary>
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Vector3 mousePosition;
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Held keys, mouse buttons and axes always read as false or zero here, unlike Unity, which
        /// reports live input.
        /// </summary>
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static float GetAxis(string axis) { return 0; }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// These attribute constructors drop their arguments, whereas Unity keeps them in public fields
    /// such as header, or min and max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int min = 3, int max = 3) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute(int lines = 3) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
    }
}

