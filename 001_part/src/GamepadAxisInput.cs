/*
 * Treats one direction of a gamepad axis as a button, turning the axis value into edge-triggered
 * presses. wasPressed and wasPressedForRestartCounter each keep their own latch, so one caller
 * consuming a press doesn't hide it from the other.
 */
using UnityEngine;
using System.Text;

public class GamepadAxisInput : SingleButtonInput
{
    private string axisString;
    private int direction; //-1 = negative, 1 = positive
    private string description;

    private bool stillPressed;
    private bool stillPressedForRestartCounter;

    /// <summary>
    /// Builds the display text once: pad 1, axis 3, direction -1 gives "Pad 1 Axis 3 -", and any
    /// direction other than 1 or -1 ends in " ???".
    /// </summary>
    public GamepadAxisInput(string axisString, int direction, int pad, int axis)
    {
        this.axisString = axisString;
        this.direction = direction;
        StringBuilder s = new StringBuilder();
        s.Append("Pad ");
        s.Append(pad);
        s.Append(" Axis ");
        s.Append(axis);
        if (direction == -1)
            s.Append(" -");
        else if (direction == 1)
            s.Append(" +");
        else
            s.Append(" ???");
        this.description = s.ToString();
    }

    /// <summary>
    /// True only on the poll where the axis first equals direction exactly; it then stays false
    /// until the axis leaves that value, and a partial value such as 0.7 never counts.
    /// </summary>
    bool SingleButtonInput.wasPressed()
    {
        if (stillPressed)
        {
            if (Input.GetAxis(axisString) != direction)
                stillPressed = false;
            return false;
        }
        else
        {
            if (Input.GetAxis(axisString) == direction)
            {
                stillPressed = true;
                return true;
            }
            stillPressed = false;
            return false;
        }
    }

    string SingleButtonInput.getDescription()
    {
        return description;
    }

    /// <summary>
    /// Matches when both read the same axis name in the same direction; the pad and axis numbers
    /// only feed the description.
    /// </summary>
    bool SingleButtonInput.equalInput(SingleButtonInput otherInput)
    {
        if (otherInput is GamepadAxisInput)
        {
            GamepadAxisInput temp = (GamepadAxisInput)otherInput;
            return temp.axisString.Equals(this.axisString) && temp.direction == this.direction;
        }
        return false;
    }

    public bool wasPressedForRestartCounter()
    {
        if (stillPressedForRestartCounter)
        {
            if (Input.GetAxis(axisString) != direction)
                stillPressedForRestartCounter = false;
            return false;
        }
        else
        {
            if (Input.GetAxis(axisString) == direction)
            {
                stillPressedForRestartCounter = true;
                return true;
            }
            stillPressedForRestartCounter = false;
            return false;
        }
    }

    public bool seriouslyDudeIsSomeonePushingYouRightNow()
    {
        // Held state: true while the axis sits exactly at the direction value.
        return Input.GetAxis(axisString) == direction;
    }

    public bool equalAxis(GamepadAxisInput otherAxis)
    {
        return otherAxis.axisString.Equals(this.axisString) && otherAxis.direction == this.direction;
    }
}
