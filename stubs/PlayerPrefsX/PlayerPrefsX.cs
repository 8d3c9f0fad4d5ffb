// Stand-in for the PlayerPrefsX script: bools (as 1 or 0) and int arrays (as comma-separated text) over PlayerPrefs, under the key given.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.HasKey(key) ? GetBool(key) : defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    // null when nothing is saved under the key
    public static int[] GetIntArray(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return null;
        string saved = PlayerPrefs.GetString(key);
        return saved == "" ? new int[0] : Array.ConvertAll(saved.Split(','), int.Parse);
    }

    public static bool SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
        return true;
    }
}
