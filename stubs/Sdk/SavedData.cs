// Stand-in for the vendor SDK's CalneNor.SavedData: the game's save store, kept in UnityEngine.PlayerPrefs under the same keys.
using UnityEngine;

namespace CalneNor
{
    public static class SavedData
    {
        static int firstRun;

        // Seconds played in this run (the stand-in keeps no total from earlier runs).
        public static float total_play_time
        {
            get { return Time.unscaledTime; }
        }

        // True in a run that found no save from an earlier run; decided when first read.
        public static bool first_run
        {
            get
            {
                if (firstRun == 0)
                {
                    firstRun = PlayerPrefs.HasKey("first_run") ? 2 : 1;
                    PlayerPrefs.SetInt("first_run", 1);
                }
                return firstRun == 1;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static string GetJSON(string key, string defaultValue = null)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, defaultValue) : defaultValue;
        }

        public static void SetJSON(string key, string json)
        {
            PlayerPrefs.SetString(key, json);
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void Clear()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
