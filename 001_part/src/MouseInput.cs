/*
 * Maps one mouse button index to the single-button input interface: both press queries report
 * Unity's button-down edge, the held check reports the button-held state, and two inputs match
 * when their indices are equal.
 */
using UnityEngine;

public class MouseInput : SingleButtonInput {

    private int buttonID;

    public MouseInput(int buttonID)
    {
        this.buttonID = buttonID;
    }

    bool SingleButtonInput.wasPressed()
    {
        return Input.GetMouseButtonDown(buttonID);
    }

    string SingleButtonInput.getDescription()
    {
        return "Mouse Button "+buttonID;
    }

    bool SingleButtonInput.equalInput(SingleButtonInput otherInput)
    {
        if (otherInput is MouseInput)
        {
            MouseInput temp = (MouseInput)otherInput;
            return temp.buttonID.Equals(this.buttonID);
        }
        return false;
    }

    public bool wasPressedForRestartCounter()
    {
        return Input.GetMouseButtonDown(buttonID);
    }

    public bool seriouslyDudeIsSomeonePushingYouRightNow()
    {
        return Input.GetMouseButton(buttonID);
    }
}
