using UnityEngine;

public class PlayerPrefsSingleInt
{
    private int singleInt;
    private string key;

    public PlayerPrefsSingleInt(string key, int valueIfNotYetSaved)
    {
        this.key = key;

        if (PlayerPrefs.HasKey(key))
        {
            singleInt = PlayerPrefs.GetInt(key);
        }
        else
        {
            SetValue(valueIfNotYetSaved);
        }
    }

    public int GetValue()
    {
        return singleInt;
    }

    public void IncrementValue()
    {
        SetValue(singleInt + 1);
    }

    public void SetValue(int newValue)
    {
        singleInt = newValue;
        PlayerPrefs.SetInt(key, newValue);
        PlayerPrefs.Save();
    }
}
