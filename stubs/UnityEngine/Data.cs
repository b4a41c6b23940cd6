// Stand-in of Unity's PlayerPrefs, JsonUtility, Resources and TextAsset, for running this project without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>Preferences kept in a JSON file under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
            : new Dictionary<string, JsonElement>();

        internal static void Reload() => values = null;
        static void Set(string key, object value) { Values[key ?? ""] = JsonSerializer.SerializeToElement(value); Save(); }
        static bool TryGet(string key, JsonValueKind kind, out JsonElement e) =>
            Values.TryGetValue(key ?? "", out e) && (e.ValueKind == kind || kind == JsonValueKind.Number && e.ValueKind == JsonValueKind.Number);

        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => TryGet(key, JsonValueKind.String, out var e) ? e.GetString() : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => TryGet(key, JsonValueKind.Number, out var e) && e.TryGetInt32(out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key ?? "");
        public static void DeleteKey(string key) { if (Values.Remove(key ?? "")) Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>Maps public and [SerializeField] fields of [Serializable] types, as Unity's serializer does.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var obj = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            return Fill(obj, JsonNode.Parse(json) as JsonObject ?? throw new ArgumentException("JSON must represent an object type."));
        }
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : Write(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)));
            return list;
        }

        static object Fill(object obj, JsonObject node)
        {
            foreach (var f in Fields(obj.GetType()))
                if (node.TryGetPropertyValue(f.Name, out var v) && TryRead(v, f.FieldType, out var value)) f.SetValue(obj, value);
            return obj;
        }

        static bool TryRead(JsonNode node, Type type, out object value)
        {
            value = null;
            if (node == null) return !type.IsValueType && type != typeof(string) ? true : false;
            try
            {
                if (type == typeof(string)) { value = node is JsonValue sv && sv.TryGetValue(out string s) ? s : node.ToJsonString(); return true; }
                if (type == typeof(bool)) { value = node.GetValue<bool>(); return true; }
                if (type.IsEnum) { value = Enum.ToObject(type, node.GetValue<long>()); return true; }
                if (type.IsPrimitive || type == typeof(decimal)) { value = Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture); return true; }
                if (type.IsArray && node is JsonArray a)
                {
                    var et = type.GetElementType();
                    var arr = Array.CreateInstance(et, a.Count);
                    for (int i = 0; i < a.Count; i++) if (TryRead(a[i], et, out var item)) arr.SetValue(item, i);
                    value = arr;
                    return true;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && node is JsonArray la)
                {
                    var et = type.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var n in la) list.Add(TryRead(n, et, out var item) ? item : null);
                    value = list;
                    return true;
                }
                if (node is JsonObject o && !typeof(Object).IsAssignableFrom(type))
                {
                    value = Fill(type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true), o);
                    return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is OverflowException) { }
            return false;
        }

        static JsonNode Write(object value)
        {
            switch (value)
            {
                // A null string field or null class field becomes JSON null in this stub, whereas
                // Unity's serializer writes an empty string or a default-constructed object.
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case IConvertible c when value.GetType().IsPrimitive: return JsonValue.Create(Convert.ToInt64(c));
                case IList list:
                    var arr = new JsonArray();
                    foreach (var item in list) arr.Add(Write(item));
                    return arr;
                case Object _: return new JsonObject { ["instanceID"] = ((Object)value).GetInstanceID() };
            }
            var o = new JsonObject();
            // Nested class and struct fields are filled and written here whether or not their type
            // carries [Serializable], unlike Unity's JsonUtility, which skips fields of custom
            // types that lack the attribute.
            foreach (var f in Fields(value.GetType())) o[f.Name] = Write(f.GetValue(value));
            return o;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    /// <summary>Loads src/Resources/, copied beside the program: text files as TextAsset, other kinds through loaders that other stand-ins register.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Func<string, Type, Object>> loaders = new Dictionary<string, Func<string, Type, Object>>();
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var hit) && hit != null) return hit;
            var dir = Path.GetDirectoryName(Path.Combine(Root, path));
            var stem = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir, stem + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == stem))
            {
                var ext = Path.GetExtension(file).ToLowerInvariant();
                Object asset = null;
                if (loaders.TryGetValue(ext, out var load)) asset = load(file, type);
                else if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(File.ReadAllBytes(file));
                if (asset != null && type.IsInstanceOfType(asset))
                {
                    asset.name = stem;
                    return cache[(path, type)] = asset;
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The returned operation is already complete, and nothing is unloaded: the Load cache
            // keeps every asset it has returned. Unity's UnloadUnusedAssets frees assets that are
            // no longer referenced.
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
