/*
 * Wraps a named gamepad button for Unity's Input API as a single-button input, reporting the
 * key-down edge for both press queries and the key-held state for the held check.
 */
using UnityEngine;
using System.Text;

public class GamepadInput : SingleButtonInput
{
    private string buttonString;
    private string description;

    /// <summary>
    /// Pad and key numbers only build the text, such as "Pad 2 Key 5"; equality compares
    /// inputString alone.
    /// </summary>
    public GamepadInput(string inputString, int pad, int key)
    {
        this.buttonString = inputString;
        StringBuilder s = new StringBuilder();
        s.Append("Pad ");
        s.Append(pad);
        s.Append(" Key ");
        s.Append(key);
        this.description = s.ToString();
    }

    bool SingleButtonInput.wasPressed()
    {
        return Input.GetKeyDown(buttonString);
    }

    string SingleButtonInput.getDescription()
    {
        return description;
    }

    bool SingleButtonInput.equalInput(SingleButtonInput otherInput)
    {
        if (otherInput is GamepadInput)
        {
            GamepadInput temp = (GamepadInput)otherInput;
            return temp.buttonString.Equals(this.buttonString);
        }
        return false;
    }

    public bool wasPressedForRestartCounter()
    {
        return Input.GetKeyDown(buttonString);
    }

    public bool seriouslyDudeIsSomeonePushingYouRightNow()
    {
        return Input.GetKey(buttonString);
    }
}
