// Stand-ins for Unity's PlayerPrefs (kept in a file named by the PLAYERPREFS_PATH environment
// variable, by default in the user's home), JsonUtility (System.Text.Json with Unity's rule: public
// and [SerializeField] fields, no properties) and WWW's URL escaping.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        public static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin-playerprefs.json");
                }
                return path;
            }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    Reload();
                }
                return store;
            }
        }

        internal static void Reload()
        {
            string path = FilePath;
            store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.strings[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            store = new Store();
        }

        public static void Save()
        {
            string path = FilePath;
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText(path, JsonSerializer.Serialize(Data));
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };

        /// <summary>Serializes the fields Unity would: public ones and those marked [SerializeField].</summary>
        private static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Public fields are kept even when they are readonly or marked [NonSerialized],
                // unlike Unity, which leaves those out. Private [SerializeField] fields of base
                // classes are not returned by this GetFields call either.
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                {
                    continue;
                }
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                info.Properties.Add(property);
            }
        }

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s)
        {
            // Encodes a space as %20, unlike Unity's EscapeURL, which turns it into "+".
            return Uri.EscapeDataString(s);
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s);
        }
    }
}
