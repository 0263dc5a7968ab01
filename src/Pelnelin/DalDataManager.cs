using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// Save data kept in memory and written to one JSON file by Save. Each value kind has its own
    /// keys. The first Get or Set loads the file when nothing is loaded yet.
    /// </summary>
    public static class DalDataManager
    {
        private class Data
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, long> Longs { get; set; } = new Dictionary<string, long>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, List<int>> IntLists { get; set; } = new Dictionary<string, List<int>>();
        }

        private static Data data;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "save.json"); }
        }

        private static Data Loaded
        {
            get
            {
                if (data == null)
                {
                    Load();
                }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Loaded.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Loaded.Ints[key] = value;
        }

        public static long GetLong(string key, long defaultValue = 0)
        {
            return Loaded.Longs.TryGetValue(key, out long v) ? v : defaultValue;
        }

        public static void SetLong(string key, long value)
        {
            Loaded.Longs[key] = value;
        }

        public static string GetString(string key, string defaultValue = null)
        {
            return Loaded.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Loaded.Strings[key] = value;
        }

        /// <summary>
        /// The stored list itself, so changes to it are saved; a missing one is stored empty.
        /// </summary>
        public static List<int> GetIntList(string key)
        {
            return Loaded.IntLists.DalSafeGet(key);
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Loaded));
        }

        /// <summary>
        /// Replaces the values in memory with the file's; without a file the data is empty.
        /// </summary>
        public static void Load()
        {
            string path = FilePath;
            data = File.Exists(path) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(path)) : new Data();
        }
    }
}
