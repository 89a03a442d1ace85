// Stand-in for the SmartFoxServer 2X client's data containers (SFSObject, SFSArray), with JSON conversion for the server stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Only these typed accessors exist here; the SmartFox client's ISFSObject also has byte,
    /// short, byte-array, class and other getters and putters.
    /// </summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        int Size();
        string[] GetKeys();
        string ToJson();
        string GetUtfString(string key); void PutUtfString(string key, string val);
        int GetInt(string key); void PutInt(string key, int val);
        long GetLong(string key); void PutLong(string key, long val);
        float GetFloat(string key); void PutFloat(string key, float val);
        double GetDouble(string key); void PutDouble(string key, double val);
        bool GetBool(string key); void PutBool(string key, bool val);
        int[] GetIntArray(string key); void PutIntArray(string key, int[] val);
        double[] GetDoubleArray(string key); void PutDoubleArray(string key, double[] val);
        string[] GetUtfStringArray(string key); void PutUtfStringArray(string key, string[] val);
        bool[] GetBoolArray(string key); void PutBoolArray(string key, bool[] val);
        ISFSObject GetSFSObject(string key); void PutSFSObject(string key, ISFSObject val);
        ISFSArray GetSFSArray(string key); void PutSFSArray(string key, ISFSArray val);
    }

    /// <summary>
    /// The SmartFox client's ISFSArray also reads and adds ints, strings, bools and other types by
    /// index; here only objects are handled.
    /// </summary>
    public interface ISFSArray
    {
        int Size();
        ISFSObject GetSFSObject(int index);
        void AddSFSObject(ISFSObject val);
        string ToJson();
    }

    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public int Size() { return data.Count; }
        public string[] GetKeys() { return data.Keys.ToArray(); }
        internal object Get(string key) { object v; return data.TryGetValue(key, out v) ? v : null; }
        internal void Put(string key, object val) { data[key] = val; }

        // A stored object or array read as a string gives its JSON text (the data files write nested JSON as objects).
        public string GetUtfString(string key) { object v = Get(key); return v == null || v is string ? (string)v : SfsJson.Write(v); }
        /// <summary>
        /// These numeric getters convert whatever is stored, so a long or a numeric string reads as
        /// an int, while the SmartFox client expects the type that was put.
        /// </summary>
        public int GetInt(string key) { object v = Get(key); return v == null ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture); }
        public long GetLong(string key) { object v = Get(key); return v == null ? 0 : Convert.ToInt64(v, CultureInfo.InvariantCulture); }
        public float GetFloat(string key) { object v = Get(key); return v == null ? 0 : Convert.ToSingle(v, CultureInfo.InvariantCulture); }
        public double GetDouble(string key) { object v = Get(key); return v == null ? 0 : Convert.ToDouble(v, CultureInfo.InvariantCulture); }
        public bool GetBool(string key) { object v = Get(key); return v != null && Convert.ToBoolean(v, CultureInfo.InvariantCulture); }
        public int[] GetIntArray(string key) { return SfsJson.Arr<int>(Get(key)); }
        public double[] GetDoubleArray(string key) { return SfsJson.Arr<double>(Get(key)); }
        public string[] GetUtfStringArray(string key) { return SfsJson.Arr<string>(Get(key)); }
        public bool[] GetBoolArray(string key) { return SfsJson.Arr<bool>(Get(key)); }
        public ISFSObject GetSFSObject(string key) { return Get(key) as ISFSObject; }
        public ISFSArray GetSFSArray(string key) { return Get(key) as ISFSArray; }

        public void PutUtfString(string key, string val) { Put(key, val); }
        public void PutInt(string key, int val) { Put(key, val); }
        public void PutLong(string key, long val) { Put(key, val); }
        public void PutFloat(string key, float val) { Put(key, val); }
        public void PutDouble(string key, double val) { Put(key, val); }
        public void PutBool(string key, bool val) { Put(key, val); }
        public void PutIntArray(string key, int[] val) { Put(key, val); }
        public void PutDoubleArray(string key, double[] val) { Put(key, val); }
        public void PutUtfStringArray(string key, string[] val) { Put(key, val); }
        public void PutBoolArray(string key, bool[] val) { Put(key, val); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, val); }
        public void PutSFSArray(string key, ISFSArray val) { Put(key, val); }

        public string ToJson() { return SfsJson.Write(this); }
        public override string ToString() { return ToJson(); }
        internal IEnumerable<KeyValuePair<string, object>> Entries { get { return data; } }

        // A JSON object becomes an SFSObject: objects → SFSObject, arrays of objects (or mixed) → SFSArray,
        // arrays of numbers → int[] (all integral and in range) or double[], of strings → string[], of bools → bool[];
        // numbers → int, long or double.
        public static SFSObject FromJson(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return (SFSObject)SfsJson.Read(doc.RootElement);
            }
        }
    }

    public class SFSArray : ISFSArray
    {
        internal readonly List<object> Items = new List<object>();

        public static SFSArray NewInstance() { return new SFSArray(); }
        public int Size() { return Items.Count; }
        public ISFSObject GetSFSObject(int index) { return Items[index] as ISFSObject; }
        public void AddSFSObject(ISFSObject val) { Items.Add(val); }
        public string ToJson() { return SfsJson.Write(this); }
        public override string ToString() { return ToJson(); }
    }

    static class SfsJson
    {
        internal static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    SFSObject o = new SFSObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o.Put(p.Name, Read(p.Value));
                    return o;
                case JsonValueKind.Array:
                    List<JsonElement> els = e.EnumerateArray().ToList();
                    if (els.Count > 0 && els.All(x => x.ValueKind == JsonValueKind.Number))
                    {
                        if (els.All(x => x.TryGetInt32(out _))) return els.Select(x => x.GetInt32()).ToArray();
                        return els.Select(x => x.GetDouble()).ToArray();
                    }
                    if (els.Count > 0 && els.All(x => x.ValueKind == JsonValueKind.String)) return els.Select(x => x.GetString()).ToArray();
                    if (els.Count > 0 && els.All(x => x.ValueKind == JsonValueKind.True || x.ValueKind == JsonValueKind.False)) return els.Select(x => x.GetBoolean()).ToArray();
                    SFSArray a = new SFSArray();
                    foreach (JsonElement x in els) a.Items.Add(Read(x));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    int i; long l;
                    if (e.TryGetInt32(out i)) return i;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        // Typed array getters accept any stored array (an empty JSON array is stored as an SFSArray).
        internal static T[] Arr<T>(object v)
        {
            if (v == null || v is T[]) return (T[])v;
            IEnumerable items = v is SFSArray sa ? sa.Items : (IEnumerable)v;
            return items.Cast<object>().Select(x => (T)Convert.ChangeType(x, typeof(T), CultureInfo.InvariantCulture)).ToArray();
        }

        internal static string Write(object v)
        {
            MemoryStream ms = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                Write(w, v);
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case int i: w.WriteNumberValue(i); break;
                case long l: w.WriteNumberValue(l); break;
                case float f: w.WriteNumberValue(f); break;
                case double d: w.WriteNumberValue(d); break;
                case SFSObject o:
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in o.Entries) { w.WritePropertyName(kv.Key); Write(w, kv.Value); }
                    w.WriteEndObject();
                    break;
                case SFSArray a: Write(w, (IEnumerable)a.Items); break;
                case IEnumerable en:
                    w.WriteStartArray();
                    foreach (object x in en) Write(w, x);
                    w.WriteEndArray();
                    break;
                default: w.WriteStringValue(Convert.ToString(v, CultureInfo.InvariantCulture)); break;
            }
        }
    }
}
