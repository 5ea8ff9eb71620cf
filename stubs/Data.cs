// Stand-in for UnityEngine's PlayerPrefs (kept in memory and in a JSON file whose path the host sets through
// Engine.PrefsPath) and JsonUtility (Unity's rules: public and [SerializeField] fields of [Serializable]
// classes, arrays and List<T>, enums as ints, a null string written as "", a null nested class written
// with default values; properties, dictionaries, readonly and static fields are left out).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// PlayerPrefs keeps every value in one in-memory dictionary and writes it to a JSON file only
    /// when Save runs with a host-set path, whereas Unity keeps its own per-platform store.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string path;

        class Stored
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            // The engine clock when the file was written: game time runs ahead of real time in `wait`.
            public DateTime clock { get; set; }
            // The last notification id given, so ids saved by one run never come back in the next.
            public int notification { get; set; }
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        // Forgets the prefs in memory; then reads the file at newPath, if there is one.
        internal static void Load(string newPath)
        {
            values.Clear();
            path = newPath;
            if (newPath is null || !File.Exists(newPath)) return;
            var s = JsonSerializer.Deserialize<Stored>(File.ReadAllText(newPath), options) ?? new Stored();
            foreach (var p in s.ints) values[p.Key] = p.Value;
            foreach (var p in s.floats) values[p.Key] = p.Value;
            foreach (var p in s.strings) values[p.Key] = p.Value;
            // The clock goes on from where the last run left it, plus the real time since.
            var resumed = s.clock + (DateTime.Now - File.GetLastWriteTime(newPath));
            if (resumed > Engine.Now) Engine.Now = resumed;
            Assets.SimpleAndroidNotifications.NotificationManager.lastId = s.notification;
        }

        /// <summary>Writes the prefs to the file (when the host has set a path).</summary>
        public static void Save()
        {
            // With no path set, Save writes nothing, so prefs last only until Engine.Reset or the
            // end of the process; Unity's Save always writes to its store.
            if (path is null) return;
            // Beside the prefs, the file holds the engine clock and the last notification id,
            // which Unity's PlayerPrefs does not store; Load reads both back.
            var s = new Stored { clock = Engine.Now, notification = Assets.SimpleAndroidNotifications.NotificationManager.lastId };
            foreach (var p in values)
                if (p.Value is int i) s.ints[p.Key] = i;
                else if (p.Value is float f) s.floats[p.Key] = f;
                else s.strings[p.Key] = (string)p.Value;
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, JsonSerializer.Serialize(s, options));
        }

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        /// <summary>The stored value if the key holds one of this type, else defaultValue.</summary>
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class JsonUtility
    {
        static readonly CultureInfo CI = CultureInfo.InvariantCulture;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly JsonSerializerOptions quoting = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>The object's serialized fields as JSON ("" for null).</summary>
        public static string ToJson(object obj)
        {
            if (obj is null) return "";
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType(), 0);
            return sb.ToString();
        }

        /// <summary>A new T with the fields found in json (others keep the constructor's values); default for "" or null.</summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default;
            using var doc = JsonDocument.Parse(json);
            return (T)Read(doc.RootElement, typeof(T), 0);
        }

        static FieldInfo[] Fields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var found)) return found;
                var chain = new List<Type>();
                for (var x = t; x != null && x != typeof(object) && x != typeof(ValueType) && x != typeof(Object); x = x.BaseType) chain.Insert(0, x);
                return fieldCache[t] = chain
                    .SelectMany(x => x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Storable(f.FieldType))
                    .ToArray();
            }
        }

        static bool Simple(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);
        static Type ElementOf(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        static bool Record(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract
            && !t.ContainsGenericParameters && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
        static bool Storable(Type t) => Simple(t) || Record(t) || ElementOf(t) is Type e && ElementOf(e) is null && (Simple(e) || Record(e));

        static object New(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static void Write(StringBuilder sb, object v, Type t, int depth)
        {
            if (t == typeof(string)) { sb.Append(JsonSerializer.Serialize((string)v ?? "", quoting)); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v, CI).ToString(CI)); return; }
            if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v, CI);
                string s = v is float f ? f.ToString("R", CI) : d.ToString("R", CI);
                sb.Append(double.IsFinite(d) ? s : "\"" + s + "\"");
                return;
            }
            if (t == typeof(char)) { sb.Append((int)(char)v); return; }
            if (t.IsPrimitive) { sb.Append(Convert.ToString(v, CI)); return; }
            var e = ElementOf(t);
            if (e != null)
            {
                sb.Append('[');
                int i = 0;
                if (v is IEnumerable items)
                    foreach (var x in items) { if (i++ > 0) sb.Append(','); Write(sb, x, e, depth + 1); }
                sb.Append(']');
                return;
            }
            if (v is null && depth > 10) { sb.Append("{}"); return; }
            v ??= New(t);
            sb.Append('{');
            int n = 0;
            foreach (var f in Fields(t))
            {
                if (n++ > 0) sb.Append(',');
                sb.Append('"').Append(f.Name).Append("\":");
                Write(sb, f.GetValue(v), f.FieldType, depth + 1);
            }
            sb.Append('}');
        }

        static double Number(JsonElement j) =>
            j.ValueKind == JsonValueKind.Number ? j.GetDouble()
            : j.ValueKind == JsonValueKind.String && double.TryParse(j.GetString(), NumberStyles.Float, CI, out var d) ? d : 0;

        static object Read(JsonElement j, Type t, int depth)
        {
            if (t == typeof(string)) return j.ValueKind == JsonValueKind.String ? j.GetString() : j.ValueKind == JsonValueKind.Null ? null : j.GetRawText();
            if (t == typeof(bool)) return j.ValueKind == JsonValueKind.True;
            if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(Number(j), t, CI);
            if (t.IsEnum || t.IsPrimitive)
            {
                long l = j.ValueKind == JsonValueKind.Number && j.TryGetInt64(out var x) ? x : (long)Number(j);
                return t.IsEnum ? Enum.ToObject(t, l) : t == typeof(char) ? (char)l : Convert.ChangeType(l, t, CI);
            }
            var e = ElementOf(t);
            if (e != null)
            {
                var items = j.ValueKind == JsonValueKind.Array ? j.EnumerateArray().Select(x => Read(x, e, depth + 1)).ToList() : new List<object>();
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            var o = New(t);
            Fill(j, o, t, depth);
            return o;
        }

        /// <summary>Sets the target's fields found in json (a component's serialized values, as a scene load does).</summary>
        public static void FromJsonOverwrite(string json, object target)
        {
            if (string.IsNullOrWhiteSpace(json)) return;
            using var doc = JsonDocument.Parse(json);
            Fill(doc.RootElement, target, target.GetType(), 0);
        }

        static void Fill(JsonElement j, object o, Type t, int depth)
        {
            if (j.ValueKind == JsonValueKind.Object)
                foreach (var f in Fields(t))
                    if (j.TryGetProperty(f.Name, out var p)) f.SetValue(o, Read(p, f.FieldType, depth + 1));
        }
    }
}
