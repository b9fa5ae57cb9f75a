// Part of the headless stand-in for the Unity engine: PlayerPrefs kept in a text file (one "key<TAB>kind<TAB>value" line each, escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception { public PlayerPrefsException(string error) : base(error) { } }

    public static class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                var d = new Dictionary<string, object>();
                var file = Player.PlayerPrefsFile;
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        var key = Unescape(parts[0]); var v = Unescape(parts[2]);
                        switch (parts[1])
                        {
                            case "i": if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) d[key] = i; break;
                            case "f": if (float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) d[key] = f; break;
                            default: d[key] = v; break;
                        }
                    }
                return s_Values = d;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in s_Values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(kind).Append('\t').Append(Escape(v)).Append('\n');
            }
            var file = Player.PlayerPrefsFile;
            var dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }

        static void Set(string key, object value) { lock (s_Lock) { Values[key ?? ""] = value; Write(); } }
        static T Get<T>(string key, T dflt) { lock (s_Lock) return Values.TryGetValue(key ?? "", out var v) && v is T t ? t : dflt; }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key ?? ""); }
        public static void DeleteKey(string key) { lock (s_Lock) { if (Values.Remove(key ?? "")) Write(); } }
        public static void DeleteAll() { lock (s_Lock) { Values.Clear(); Write(); } }
        public static void Save() { lock (s_Lock) { if (s_Values != null) Write(); } }

        // forget the loaded values (the file is re-read on next use)
        internal static void Unload() { lock (s_Lock) s_Values = null; }
    }
}
