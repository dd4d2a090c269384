// Stand-in for UnityEngine.PlayerPrefs: a real key-value store, kept in a file under the persistent folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads preferences on first use from a JSON file in the persistent data folder, where each
    /// key holds a type tag and a value, and rewrites the whole file on every set and delete,
    /// whereas Unity keeps them in a platform store and writes to disk only on Save or at quit.
    /// Reading a key with the getter of another type gives the default.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        {
                            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                            {
                                string kind = p.Value[0].GetString();
                                JsonElement v = p.Value[1];
                                values[p.Name] = kind == "i" ? v.GetInt32() : kind == "f" ? (object)v.GetSingle() : v.GetString();
                            }
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T t ? t : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in Values)
                    {
                        w.WriteStartArray(kv.Key);
                        if (kv.Value is int i)
                        {
                            w.WriteStringValue("i");
                            w.WriteNumberValue(i);
                        }
                        else if (kv.Value is float f)
                        {
                            w.WriteStringValue("f");
                            w.WriteNumberValue(f);
                        }
                        else
                        {
                            w.WriteStringValue("s");
                            w.WriteStringValue((string)kv.Value);
                        }
                        w.WriteEndArray();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(FilePath, ms.ToArray());
            }
        }
    }
}
