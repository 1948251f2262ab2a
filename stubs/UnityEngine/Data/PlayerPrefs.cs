// Stand-in for UnityEngine (Unity engine): PlayerPrefs, in memory or in StandIn.Storage.PlayerPrefsFile.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static readonly object gate = new object();
        private static Store store = new Store();
        private static string filePath;

        static PlayerPrefs()
        {
            StandIn.Engine.OnReset += ResetState;
        }

        private static void ResetState()
        {
            lock (gate)
            {
                store = new Store();
                filePath = null;
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (gate)
            {
                RemoveKey(key);
                store.ints[key] = value;
                // When a file is set, the whole store is rewritten to it on each Set and Delete,
                // inside the lock. Unity instead keeps changes in memory until Save is called or
                // the application quits normally.
                WriteFile();
            }
        }

        public static void SetString(string key, string value)
        {
            lock (gate)
            {
                RemoveKey(key);
                store.strings[key] = value ?? "";
                WriteFile();
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (gate)
            {
                int value;
                return key != null && store.ints.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static string GetString(string key)
        {
            lock (gate)
            {
                string value;
                return key != null && store.strings.TryGetValue(key, out value) ? value : "";
            }
        }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return key != null && (store.ints.ContainsKey(key) || store.strings.ContainsKey(key));
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                RemoveKey(key);
                WriteFile();
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                store = new Store();
                WriteFile();
            }
        }

        private static void RemoveKey(string key)
        {
            if (key == null)
            {
                throw new System.ArgumentNullException("key");
            }
            store.ints.Remove(key);
            store.strings.Remove(key);
        }

        internal static void UseFile(string path)
        {
            lock (gate)
            {
                filePath = path;
                if (path != null && File.Exists(path))
                {
                    store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store();
                }
            }
        }

        internal static string CurrentFile
        {
            get
            {
                lock (gate)
                {
                    return filePath;
                }
            }
        }

        private static void WriteFile()
        {
            if (filePath == null)
            {
                return;
            }
            string directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(filePath, JsonConvert.SerializeObject(store, Formatting.Indented));
        }
    }
}
