// Stand-in for UnityEngine (engine core): PlayerPrefs. The values live in the JSON file
// "playerprefs.json" in Application.persistentDataPath: {"ints":{...},"floats":{...},"strings":{...}}.
// The file is read on first use and written by Save() (and by Application.Quit). EngineLoop.Reset
// forgets the values in memory, so the next use reads the file of the current data folder again.
// As in Unity, a key holds one type: getting it as another type gives the default.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";
        private static Dictionary<string, object> s_values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = Read();
                }
                return s_values;
            }
        }

        private static Dictionary<string, object> Read()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return values;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement root = doc.RootElement;
                if (root.TryGetProperty("ints", out JsonElement ints))
                {
                    foreach (JsonProperty p in ints.EnumerateObject())
                    {
                        values[p.Name] = p.Value.GetInt32();
                    }
                }
                if (root.TryGetProperty("floats", out JsonElement floats))
                {
                    foreach (JsonProperty p in floats.EnumerateObject())
                    {
                        values[p.Name] = p.Value.GetSingle();
                    }
                }
                if (root.TryGetProperty("strings", out JsonElement strings))
                {
                    foreach (JsonProperty p in strings.EnumerateObject())
                    {
                        values[p.Name] = p.Value.GetString();
                    }
                }
            }
            return values;
        }

        /// <summary>Writes the values to the file (only once they were read or set).</summary>
        public static void Save()
        {
            if (s_values == null)
            {
                return;
            }
            using (FileStream stream = File.Create(FilePath))
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                WriteSection<int>(w, "ints", (writer, v) => writer.WriteNumberValue(v));
                WriteSection<float>(w, "floats", (writer, v) => writer.WriteNumberValue(v));
                WriteSection<string>(w, "strings", (writer, v) => writer.WriteStringValue(v));
                w.WriteEndObject();
            }
        }

        private static void WriteSection<T>(Utf8JsonWriter w, string name, System.Action<Utf8JsonWriter, T> write)
        {
            w.WriteStartObject(name);
            foreach (KeyValuePair<string, object> pair in s_values)
            {
                if (pair.Value is T value)
                {
                    w.WritePropertyName(pair.Key);
                    write(w, value);
                }
            }
            w.WriteEndObject();
        }

        internal static void ClearCache()
        {
            s_values = null;
        }

        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
    }
}
