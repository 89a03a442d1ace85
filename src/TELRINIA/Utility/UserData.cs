using UnityEngine;

namespace TELRINIA.Utility
{
    /// <summary>
    /// Persistent user settings, stored as strings in PlayerPrefs; flags are "1"/"0".
    /// </summary>
    public static class UserData
    {
        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        // A missing or unknown value gives defaultValue.
        public static bool GetBool(string key, bool defaultValue)
        {
            string value = PlayerPrefs.GetString(key);
            if (value == "1")
            {
                return true;
            }
            if (value == "0")
            {
                return false;
            }
            return defaultValue;
        }

        // Mini games follow the server switch "mini_enable" (LOGIN consts).
        public static bool IsGameMiniEnable()
        {
            return StaticData.MINI_ENABLE;
        }
    }
}
