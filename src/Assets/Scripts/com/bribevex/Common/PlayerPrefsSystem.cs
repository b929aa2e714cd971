/*
 * Wraps Unity PlayerPrefs with typed get and set calls for int, float and string, plus array
 * versions. Every typed method goes through the generic SetValue or GetValue, which pick the
 * PlayerPrefs call from the runtime type. An array is stored as one key per element with the index
 * appended: key "hp" with three values becomes "hp0", "hp1" and "hp2". Writes flush to disk unless
 * isSaveImmediately is false.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class PlayerPrefsSystem : Singleton<PlayerPrefsSystem>
    {

        public void Clear()
        {
            PlayerPrefs.DeleteAll();
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }

        public void DeletePref(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public bool HasPref(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public void SetInt(string key, int value, bool isSaveImmediately = true)
        {
            this.SetValue<int>(key, value, isSaveImmediately);
        }

        public int GetInt(string key, int defaultValue = -1)
        {
            return this.GetValue<int>(key, defaultValue);
        }

        public void SetFloat(string key, float value, bool isSaveImmediately = true)
        {
            this.SetValue<float>(key, value, isSaveImmediately);
        }

        public float GetFloat(string key, float defaultValue = 0.0f)
        {
            return this.GetValue<float>(key, defaultValue);
        }

        public void SetString(string key, string value, bool isSaveImmediately = true)
        {
            this.SetValue<string>(key, value, isSaveImmediately);
        }

        public string GetString(string key, string defaultValue = "")
        {
            return this.GetValue<string>(key, defaultValue);
        }

        public void SetValueList(string key, int[] value, bool isSaveImmediately = true)
        {
            this.SetValueArray<int>(key, value, isSaveImmediately);
        }

        public int[] GetValueList(string key, int count, int defaultValue = -1)
        {
            return this.GetValueArray<int>(key, count, defaultValue);
        }

        public void SetValueList(string key, float[] value, bool isSaveImmediately = true)
        {
            this.SetValueArray<float>(key, value, isSaveImmediately);
        }

        public float[] GetValueList(string key, int count, float defaultValue = 0.0f)
        {
            return this.GetValueArray<float>(key, count, defaultValue);
        }

        public void SetValueList(string key, string[] value, bool isSaveImmediately = true)
        {
            this.SetValueArray<string>(key, value, isSaveImmediately);
        }

        public string[] GetValueList(string key, int count, string defaultValue = "")
        {
            return this.GetValueArray<string>(key, count, defaultValue);
        }

        private void SetValue<T>(string key, T value, bool isSaveImmediately = true)
        {
            // Dispatches on the value's runtime type. Types other than int, float or string are
            // not written, but a save still runs if requested.
            System.Type type = value.GetType();
            if (typeof(int) == type)
            {
                PlayerPrefs.SetInt(key, (int)((object)value));
            }
            else if (typeof(float) == type)
            {
                PlayerPrefs.SetFloat(key, (float)((object)value));
            }
            else if (typeof(string) == type)
            {
                PlayerPrefs.SetString(key, (string)((object)value));
            }

            // With this flag false, the value stays pending in PlayerPrefs until a later Save.
            if (isSaveImmediately)
            {
                Save();
            }
        }

        private T GetValue<T>(string key, T defaultValue)
        {
            object value = defaultValue;
            // The default value's runtime type decides which getter is used. A missing key returns
            // the default itself.
            System.Type type = defaultValue.GetType();
            if (typeof(int) == type)
            {
                value = PlayerPrefs.GetInt(key, (int)((object)defaultValue));
            }
            else if (typeof(float) == type)
            {
                value = PlayerPrefs.GetFloat(key, (float)((object)defaultValue));
            }
            else if (typeof(string) == type)
            {
                value = PlayerPrefs.GetString(key, (string)((object)defaultValue));
            }

            return (T)value;
        }

        /// <summary>
        /// The array length is not stored, so readers must pass the element count. Writing a
        /// shorter array leaves higher-index keys from an earlier, longer write in place.
        /// </summary>
        private void SetValueArray<T>(string key, T[] value, bool isSaveImmediately = true)
        {
            if (value == null)
            {
                return;
            }

            for (int i = 0; i < value.Length; ++i)
            {
                // Each element is written without flushing, so a long array costs only the one
                // Save below.
                this.SetValue<T>(key + i.ToString(), value[i], false);
            }

            if (isSaveImmediately)
            {
                Save();
            }
        }
        private T[] GetValueArray<T>(string key, int count, T defaultValue)
        {
            // A count of zero or less returns null, not an empty array.
            if (count <= 0)
            {
                return null;
            }

            T[] values = new T[count];
            for (int i = 0; i < count; ++i)
            {
                // Indices that were never written come back as defaultValue. For example,
                // GetValueList("hp", 4) after storing three ints gives the last element -1.
                values[i] = this.GetValue<T>(key + i.ToString(), defaultValue);
            }

            return values;
        }
    }
}
