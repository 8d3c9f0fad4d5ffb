/*
 * Adapts one KeyCode to the single-button input interface; under DemoMode input simulation,
 * wasPressed can also return simulated presses once 20 seconds of real time have passed since the
 * last real key press it returned.
 */
using UnityEngine;

public class KeyboardInput : SingleButtonInput
{
    private const float minimumTimeBetweenHumanToSimulatedInput = 20;
    
    private KeyCode keyCode;

    /// <summary>
    /// Starts one interval back so simulation is allowed as soon as any real time has passed.
    /// </summary>
    private float timeOfLastHumanInput = -minimumTimeBetweenHumanToSimulatedInput;

    public KeyboardInput(KeyCode code)
    {
        keyCode = code;
    }

    bool SingleButtonInput.wasPressed()
    {
        if (DemoMode.InputSimulationEnabled())
        {
            if (Input.GetKeyDown(keyCode))
            {
                timeOfLastHumanInput = Time.realtimeSinceStartup;
                return true;
            }
            else
            {
                if (Time.realtimeSinceStartup - minimumTimeBetweenHumanToSimulatedInput > timeOfLastHumanInput)
                {
                    // No micro button is replayed here; the simulated press exists only as this
                    // return value.
                    return DemoMode.ShouldSimulateInput();
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            if (Input.GetKeyDown(keyCode))
            {
                timeOfLastHumanInput = Time.realtimeSinceStartup;
                return true;
            }
            return false;
        }
    }

    string SingleButtonInput.getDescription()
    {
        return "" + keyCode.ToString();
    }

    bool SingleButtonInput.equalInput(SingleButtonInput otherInput)
    {
        if (otherInput is KeyboardInput)
        {
            KeyboardInput temp = (KeyboardInput)otherInput;
            // Compares the enum names as strings, so inputs match when their key codes print the
            // same.
            return temp.keyCode.ToString().Equals(this.keyCode.ToString());
        }
        return false;
    }

    public bool wasPressedForRestartCounter()
    {
        // Ignores demo simulation, so only real key presses reach the restart counter.
        return Input.GetKeyDown(keyCode);
    }

    public bool seriouslyDudeIsSomeonePushingYouRightNow()
    {
        return Input.GetKey(keyCode);
    }
}
