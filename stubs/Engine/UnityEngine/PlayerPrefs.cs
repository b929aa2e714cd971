// Stand-in for UnityEngine's PlayerPrefs: ints, floats and strings kept in one JSON file, <persistentDataPath>/PlayerPrefs.json, written on each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;
        private static readonly object s_Lock = new object();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = Read();
                }
                return s_Values;
            }
        }

        private static Dictionary<string, object> Read()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string file = FilePath;
            if (!File.Exists(file))
            {
                return values;
            }
            try
            {
                JObject root = JObject.Parse(File.ReadAllText(file));
                foreach (KeyValuePair<string, JToken> pair in root)
                {
                    switch (pair.Value.Type)
                    {
                        case JTokenType.Integer:
                            values[pair.Key] = pair.Value.Value<int>();
                            break;
                        case JTokenType.Float:
                            values[pair.Key] = pair.Value.Value<float>();
                            break;
                        case JTokenType.String:
                            values[pair.Key] = pair.Value.Value<string>();
                            break;
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message);
            }
            return values;
        }

        private static void Write()
        {
            JObject root = new JObject();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                root[pair.Key] = JToken.FromObject(pair.Value);
            }
            string file = FilePath;
            string temp = file + ".tmp";
            File.WriteAllText(temp, root.ToString(Formatting.Indented));
            File.Move(temp, file, true);
        }

        internal static void DropCache()
        {
            lock (s_Lock)
            {
                s_Values = null;
            }
        }

        private static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
                Write();
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object value;
                if (key != null && Values.TryGetValue(key, out value) && value is T typed)
                {
                    return typed;
                }
                return defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static string GetString(string key)
        {
            return Get(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return key != null && Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (key != null && Values.Remove(key))
                {
                    Write();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
                Write();
            }
        }

        /// <summary>
        /// Each Set, DeleteKey and DeleteAll already rewrites the file, so Save only writes the
        /// same contents again. Unity keeps changes in memory and writes them on Save or when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            lock (s_Lock)
            {
                Write();
            }
        }
    }
}
