// Stand-in for Unity: PlayerPrefs, kept in one text file (path from UNITY_PLAYERPREFS, default ./playerprefs.txt).
// A line per key: key, type (int or string) and value, tab-separated, with \ \t \n \r escaped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static Dictionary<string, object> s_Store;
        static string s_Variable;
        static string s_Path;

        // Read lazily, and again when the variable's value changes.
        static Dictionary<string, object> Store
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (s_Store == null || v != s_Variable)
                {
                    s_Variable = v;
                    s_Path = string.IsNullOrEmpty(v) ? "playerprefs.txt" : v;
                    s_Store = new Dictionary<string, object>();
                    if (File.Exists(s_Path))
                    {
                        foreach (string line in File.ReadAllLines(s_Path))
                        {
                            string[] part = line.Split('\t');
                            if (part.Length != 3)
                                continue;
                            string value = Unescape(part[2]);
                            s_Store[Unescape(part[0])] = part[1] == "int" ? (object)int.Parse(value) : value;
                        }
                    }
                }
                return s_Store;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }

        static void Write()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> p in Store)
                b.Append(Escape(p.Key)).Append('\t').Append(p.Value is int ? "int" : "string").Append('\t').Append(Escape(p.Value.ToString())).Append('\n');
            File.WriteAllText(s_Path, b.ToString());
        }

        static void Set(string key, object value)
        {
            Store[key] = value;
            Write();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Store.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Store.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Store.Remove(key))
                Write();
        }

        public static void DeleteAll()
        {
            Store.Clear();
            Write();
        }

        // Every change is written at once.
        public static void Save() { }
    }
}
