// Stand-in for UnityEngine (engine core): JsonUtility, with Unity's rules (see SerializedData):
// public and [SerializeField] fields, [Serializable] nested classes and structs, arrays and List<T>,
// enums as numbers, no dictionaries or properties. Object references are written as
// {"instanceID": n} and read back to the same live object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly Dictionary<int, WeakReference<Object>> s_written = new Dictionary<int, WeakReference<Object>>();

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            Type type = obj.GetType();
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || type.IsArray)
            {
                return "{}";
            }
            JsonWriterOptions options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            };
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    SerializedData.WriteFields(writer, obj, type, 0, o => s_written[o.GetInstanceID()] = new WeakReference<Object>(o));
                }
                return Encoding.UTF8.GetString(stream.ToArray());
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
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object target = SerializedData.NewInstance(type);
            Overwrite(json, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null)
            {
                return;
            }
            Overwrite(json, objectToOverwrite);
        }

        private static void Overwrite(string json, object target)
        {
            // Malformed text makes JsonDocument.Parse throw System.Text.Json's JsonException here,
            // not the ArgumentException that Unity raises for a JSON parse error.
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON parse error: the root is not an object.");
                }
                SerializedData.Apply(target, doc.RootElement, ResolveReference, null);
            }
        }

        private static Object ResolveReference(JsonElement value, Type fieldType)
        {
            if (value.ValueKind == JsonValueKind.Object && value.TryGetProperty("instanceID", out JsonElement id)
                && s_written.TryGetValue(id.GetInt32(), out WeakReference<Object> reference)
                && reference.TryGetTarget(out Object o) && fieldType.IsInstanceOfType(o))
            {
                return o;
            }
            return null;
        }
    }
}
