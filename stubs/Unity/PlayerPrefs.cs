// Stands in for UnityEngine.PlayerPrefs: typed key/values kept in PlayerPrefs.json in the data folder, written on each Set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;   // value prefixed by its kind: "i:", "f:" or "s:"
        static string loadedFrom;

        static string FilePath { get { return Application.persistentDataPath + "PlayerPrefs.json"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || path != loadedFrom)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static string Get(string key, string kind)
        {
            return Values.TryGetValue(key, out string v) && v.StartsWith(kind) ? v.Substring(2) : null;
        }

        static void Set(string key, string kind, string value)
        {
            Values[key] = kind + value;
            // Writes the file on every Set, while Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static int GetInt(string key)
        {
            string v = Get(key, "i:");
            return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static void SetInt(string key, int value) { Set(key, "i:", value.ToString(CultureInfo.InvariantCulture)); }

        public static string GetString(string key) { return Get(key, "s:") ?? ""; }
        public static void SetString(string key, string value) { Set(key, "s:", value); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }
}
