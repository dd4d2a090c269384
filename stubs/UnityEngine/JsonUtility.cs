// Stand-in for UnityEngine.JsonUtility: real JSON over the public and [SerializeField] fields of
// [Serializable] types, following the same rules as Unity's serializer.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads JSON by walking the fields that Cloner.SerializedFields gives, recursing
    /// into nested objects and lists, and leaves fields that the JSON lacks as they were.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            using (MemoryStream ms = new MemoryStream())
            {
                // System.Text.Json indents pretty output by two spaces, where Unity's JsonUtility
                // uses four.
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    WriteObject(w, obj);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            // Unity's FromJson throws for types derived from UnityEngine.Object, such as
            // MonoBehaviour, but this stub checks nothing and passes any type to Cloner.Create.
            object obj = Cloner.Create(type);
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                ReadObject(doc.RootElement, obj);
            }
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                ReadObject(doc.RootElement, objectToOverwrite);
            }
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Cloner.SerializedFields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj));
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type type, object value)
        {
            if (type == typeof(string))
            {
                w.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                w.WriteBooleanValue((bool)value);
            }
            else if (type.IsEnum)
            {
                w.WriteNumberValue(Convert.ToInt64(value));
            }
            else if (type == typeof(float))
            {
                w.WriteNumberValue((float)value);
            }
            else if (type == typeof(double))
            {
                w.WriteNumberValue((double)value);
            }
            else if (type.IsPrimitive)
            {
                w.WriteNumberValue(Convert.ToDecimal(value));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", value is Object o && o != null ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (Cloner.ElementType(type) != null)
            {
                Type element = Cloner.ElementType(type);
                w.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(w, element, item);
                    }
                }
                w.WriteEndArray();
            }
            else
            {
                WriteObject(w, value ?? Cloner.Create(type));
            }
        }

        static void ReadObject(JsonElement e, object obj)
        {
            if (e.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo f in Cloner.SerializedFields(obj.GetType()))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v))
                {
                    f.SetValue(obj, ReadValue(v, f.FieldType, f.GetValue(obj)));
                }
            }
        }

        static object ReadValue(JsonElement v, Type type, object current)
        {
            if (type == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : current;
            }
            if (type == typeof(bool))
            {
                return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, v.GetInt64());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(v.GetDouble(), type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return current;
            }
            Type element = Cloner.ElementType(type);
            if (element != null)
            {
                if (v.ValueKind != JsonValueKind.Array)
                {
                    return current;
                }
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, v.GetArrayLength()) : (IList)Activator.CreateInstance(type);
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    object value = ReadValue(item, element, element.IsValueType ? Activator.CreateInstance(element) : null);
                    if (type.IsArray)
                    {
                        list[i++] = value;
                    }
                    else
                    {
                        list.Add(value);
                    }
                }
                return list;
            }
            object obj = current ?? Cloner.Create(type);
            ReadObject(v, obj);
            return obj;
        }
    }
}
