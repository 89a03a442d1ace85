// Stand-in for the Unity engine (part: PlayerPrefs, JsonUtility, Debug, Application, Screen, Input, SystemInfo, GL, audio, animation, camera, textures, Android bridge), not Unity itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    // Kept in <Engine.PrefsFolder>/prefs.json, read on first use; every Set writes the file.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, JsonElement> data;

        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data != null) return data;
                string f = Path.Combine(Engine.PrefsFolder, "prefs.json");
                data = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(f)) : new Dictionary<string, JsonElement>();
                return data;
            }
        }

        public static int GetInt(string key) { return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0; }
        public static string GetString(string key) { return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : ""; }
        public static void SetInt(string key, int value) { Data[key] = JsonSerializer.SerializeToElement(value); Save(); }
        public static void SetString(string key, string value) { Data[key] = JsonSerializer.SerializeToElement(value ?? ""); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Engine.PrefsFolder);
            File.WriteAllText(Path.Combine(Engine.PrefsFolder, "prefs.json"), JsonSerializer.Serialize(Data));
        }
    }

    // Public fields and [SerializeField] private fields, no properties, handed on to System.Text.Json.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<SerializeField>() == null) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
        }

        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Engine.Log("Error: " + (message?.ToString() ?? "Null")); }
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Only writes the url to the host log, unlike Unity, which opens it in the system browser
        /// or handler.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, unlike Unity, which reports the real window or display size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Both values are fixed strings, unlike Unity, which reads them from the device the game
        /// runs on.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
        public static string deviceModel { get { return "Stand-in Device"; } }
    }

    public class GL
    {
        public const int QUADS = 7;
        /// <summary>
        /// Every GL call here has an empty body, so nothing is drawn, unlike Unity, which issues
        /// the immediate-mode drawing.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    // Records the last state played (lastState) for the host to read.
    public class Animator : Behaviour
    {
        public string lastState { get; private set; }
        public void Play(string stateName) { lastState = stateName; }
    }

    public class Animation : Behaviour { }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    // Screen and world coincide (1:1). One is made on first use if the scene has none.
    public class Camera : Behaviour
    {
        static Camera cur;
        public static Camera main { get { return cur && cur.go.activeInHierarchy ? cur : cur = Engine.Lazy<Camera>("Main Camera", "MainCamera"); } }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D(int width, int height) { this.width = width; this.height = height; }

        // PNG size from its header; other data gives Unity's 8x8 placeholder.
        internal static Texture2D FromBytes(byte[] b)
        {
            if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
            return new Texture2D(8, 8);
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Ignores the texture, rect and pivot and returns a blank sprite, unlike Unity, which
        /// builds the sprite from that region of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    // The Java bridge calls InputFieldOnScreen makes: the visible frame's height is Screen.height - Engine.KeyboardHeight.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        int frameHeight;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public FieldType GetStatic<FieldType>(string fieldName) { return Answer<FieldType>(fieldName); }
        public FieldType Get<FieldType>(string fieldName) { return Answer<FieldType>(fieldName); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>(methodName); }
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "getWindowVisibleDisplayFrame" && args.Length > 0 && args[0] is AndroidJavaObject rect)
                rect.frameHeight = Screen.height - Engine.KeyboardHeight;
        }
        T Answer<T>(string member)
        {
            if (typeof(T) == typeof(int)) return (T)(object)(member == "height" ? frameHeight : 0);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default(T);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
