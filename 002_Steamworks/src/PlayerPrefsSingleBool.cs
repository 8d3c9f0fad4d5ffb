using UnityEngine;

public class PlayerPrefsSingleBool
{
    private bool singleBool;
    private string key;

    public PlayerPrefsSingleBool(string key, bool valueIfNotYetSaved)
    {
        this.key = key;

        if (PlayerPrefs.HasKey(key))
        {
            singleBool = PlayerPrefs.GetInt(key) == 1;
        }
        else
        {
            SetValue(valueIfNotYetSaved);
        }
    }

    public bool GetValue()
    {
        return singleBool;
    }

    public void SetValue(bool newValue)
    {
        singleBool = newValue;

        if (singleBool)
        {
            PlayerPrefs.SetInt(key, 1);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
            PlayerPrefs.Save();
        }
    }
}
