// A plain stand-in for the Unity engine's PlayerPrefs: each key and its value on a line of a plain
// text file, so that settings and progress survive a restart. The file is PlayerPrefs.txt in the
// working folder, or the one that the PLAYERPREFS_FILE environment variable names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string Path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; }
        }

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(Path))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(Path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        static void Set(string key, string value)
        {
            Dictionary<string, string> values = Read();
            values[key] = value;
            File.WriteAllLines(Path, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        // A missing key, or one that holds no such number, reads 0
        static string Get(string key)
        {
            return Read().GetValueOrDefault(key, "0");
        }

        public static bool HasKey(string key)
        {
            return Read().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);
            return value;
        }

        public static float GetFloat(string key)
        {
            float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
