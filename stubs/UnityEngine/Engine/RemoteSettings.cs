// Stand-in for UnityEngine (engine): RemoteSettings. The remote values come from the JSON object
// file "remotesettings.json" in Application.persistentDataPath (e.g. {"someKey": 3, "flag": false,
// "text": "abc"}); without that file every getter returns its default. As in Unity, the values are
// "fetched" once at start: at the end of the first frame the file is read and Updated is raised. ForceUpdate
// reads the file again and raises Updated.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public const string FileName = "remotesettings.json";

        private static Dictionary<string, JsonElement> s_values;
        private static bool s_fetched;

        static RemoteSettings()
        {
            EngineLoop.OnReset += OnReset;
            EngineLoop.AfterLateUpdate += OnFrameEnded;
        }

        /// <summary>A reset is a fresh start: values are fetched again and nobody listens yet.</summary>
        private static void OnReset()
        {
            s_values = null;
            s_fetched = false;
            Updated = null;
        }

        private static void OnFrameEnded()
        {
            if (!s_fetched)
            {
                ForceUpdate();
            }
        }

        /// <summary>
        /// Here Updated is raised before this returns; in Unity the fetch is asynchronous and
        /// Updated comes later.
        /// </summary>
        public static void ForceUpdate()
        {
            s_fetched = true;
            s_values = Read();
            Updated?.Invoke();
        }

        private static Dictionary<string, JsonElement> Values => s_values ??= Read();

        private static Dictionary<string, JsonElement> Read()
        {
            var values = new Dictionary<string, JsonElement>();
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    if (document.RootElement.ValueKind == JsonValueKind.Object)
                    {
                        foreach (JsonProperty property in document.RootElement.EnumerateObject())
                        {
                            values[property.Name] = property.Value.Clone();
                        }
                    }
                }
            }
            catch (JsonException exception)
            {
                Debug.LogWarning("RemoteSettings: " + path + " is not valid JSON: " + exception.Message);
            }
            return values;
        }

        public static string[] GetKeys()
        {
            var keys = new string[Values.Count];
            Values.Keys.CopyTo(keys, 0);
            return keys;
        }

        public static string GetString(string key, string defaultValue)
        {
            if (!TryGet(key, out JsonElement value))
            {
                return defaultValue;
            }
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }

        public static int GetInt(string key, int defaultValue)
        {
            return TryGetNumber(key, out double number) ? (int)number : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            if (!TryGet(key, out JsonElement value))
            {
                return defaultValue;
            }
            switch (value.ValueKind)
            {
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.String:
                    return bool.TryParse(value.GetString(), out bool parsed) ? parsed : defaultValue;
                default:
                    return defaultValue;
            }
        }

        private static bool TryGet(string key, out JsonElement value)
        {
            value = default;
            return key != null && Values.TryGetValue(key, out value);
        }

        private static bool TryGetNumber(string key, out double number)
        {
            number = 0;
            if (!TryGet(key, out JsonElement value))
            {
                return false;
            }
            if (value.ValueKind == JsonValueKind.Number)
            {
                number = value.GetDouble();
                return true;
            }
            return value.ValueKind == JsonValueKind.String &&
                   double.TryParse(value.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }
    }
}
