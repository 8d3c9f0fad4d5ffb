/*
 * Represents one large touch area drawn as a closed RageSpline outline and exposes it as a
 * single-button input. Taps arrive through recordButtonPress, which sets two separate flags, so
 * wasPressed and wasPressedForRestartCounter each consume their own copy of a tap. When DemoMode
 * input simulation is on and no human tap has been consumed for 20 seconds of real time, polling
 * may report simulated presses and replay the last tapped micro button. The first outline and
 * color are stored so later reshaping or recoloring can be undone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BigTouchButton : MonoBehaviour, SingleButtonInput
{
    /// <summary>
    /// Seconds of real time after a consumed human press during which simulated demo input is held
    /// back.
    /// </summary>
    private const float minimumTimeBetweenHumanToSimulatedInput = 20;

    public RageSpline bigBackground;

    private ColorContainer color;

    //restore values
    private List<Vector3> originalMesh;
    private ColorContainer originalColor;

    private bool pressed;
    private bool pressedForRestartCounter;
    private bool usedByPlayer;

    /// <summary>
    /// Last micro button a real tap came through; simulated presses replay it, and it stays null
    /// until the first tap.
    /// </summary>
    private MicroButton lastActuallyPressedMicroButton_NoDemoMode;

    private int ID;

    /// <summary>
    /// Starts one full interval in the past, so simulation is allowed as soon as any real time has
    /// passed since startup.
    /// </summary>
    private float timeOfLastHumanInput = -minimumTimeBetweenHumanToSimulatedInput;

    public ColorContainer Color
    {
        get
        {
            return this.color;
        }
    }

    public bool wasPressed()
    {
        return getAndResetWasPressed();
    }

    /// <summary>
    /// Clears only the restart-counter flag, so reading it does not consume the press that
    /// wasPressed reports, and the reverse.
    /// </summary>
    public bool wasPressedForRestartCounter()
    {
        if (pressedForRestartCounter)
        {
            pressedForRestartCounter = false;
            return true;
        }

        return false;
    }

    
    public string getDescription()
    {
        return "Touch";
    }

    public bool equalInput(SingleButtonInput otherInput)
    {
        return otherInput.Equals(this);
    }


    /// <summary>
    /// Resizes the spline to exactly points.Count control points by trimming from the end or
    /// appending placeholders, then sets each point with handles aimed at its neighbors, wrapping
    /// so the outline closes: with three points, point 0 uses point 2 as previous and point 2 uses
    /// point 0 as next.
    /// </summary>
    public void setPointsForMeshAndColor(List<Vector3> points, ColorContainer color)
    {
        while (bigBackground.GetPointCount() > points.Count)
        {
            bigBackground.RemovePoint(bigBackground.GetPointCount() - 1);
        }
        while (bigBackground.GetPointCount() < points.Count)
        {
            bigBackground.AddPoint(0, Vector3.one);
        }

        for (int i = 0; i < points.Count; i++)
        {
            Vector3 nextPoint;
            if (points.Count > i + 1)
                nextPoint = points[i + 1];
            else
                nextPoint = points[0];
            Vector3 previousPoint;
            if (i > 0)
                previousPoint = points[i - 1];
            else
                previousPoint = points[points.Count - 1];

            bigBackground.SetPoint(i, points[i], previousPoint - points[i], nextPoint - points[i], false);
        }

        this.color = color;
        bigBackground.SetFillColor1(color.Color);
        bigBackground.RefreshMesh();
    }

    public void setColorOnly(ColorContainer color)
    {
        this.color = color;
        bigBackground.SetFillColor1(color.Color);
        bigBackground.RefreshMesh(false, false, false);
    }

    public void setOriginalMeshAndColor(List<Vector3> points, ColorContainer color)
    {
        // Keeps the list reference itself; restoreOriginalMeshAndColor later rebuilds from this
        // same list.
        this.originalMesh = points;
        this.originalColor = color;

        setPointsForMeshAndColor(originalMesh, color);
    }

    public void recordButtonPress(MicroButton source)
    {
        pressed = true;
        pressedForRestartCounter = true;
        this.lastActuallyPressedMicroButton_NoDemoMode = source;
    }

    /// <summary>
    /// A recorded tap returns true once, is cleared, and stamps the time of human input. Under demo
    /// simulation with no pending tap, the result comes from DemoMode.ShouldSimulateInput only
    /// after the quiet interval, and a simulated press also calls pressedDown on the last tapped
    /// micro button without updating timeOfLastHumanInput.
    /// </summary>
    public bool getAndResetWasPressed()
    {
        if (DemoMode.InputSimulationEnabled())
        {
            if (pressed)
            {
                pressed = false;
                timeOfLastHumanInput = Time.realtimeSinceStartup;
                return true;
            }
            else
            {
                // Example: a human press consumed at 100 s keeps simulation off until the clock
                // passes 120 s.
                if (Time.realtimeSinceStartup - minimumTimeBetweenHumanToSimulatedInput > timeOfLastHumanInput)
                {
                    if (DemoMode.ShouldSimulateInput())
                    {
                        lastActuallyPressedMicroButton_NoDemoMode?.pressedDown();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            if (pressed)
            {
                pressed = false;
                timeOfLastHumanInput = Time.realtimeSinceStartup;
                return true;
            }
            return false;
        }
    }

    public void restoreOriginalColor()
    {
        // Ends highlights on micro buttons owned by this button before recoloring.
        MicroButtonManager.Instance.stopHighlightingFor(this);
        setColorOnly(originalColor);
    }

    public void restoreOriginalMeshAndColor()
    {
        // A button claimed by a player keeps its current color and only gets its original shape
        // back.
        ColorContainer tempColor = originalColor;
        if (usedByPlayer)
        {
            tempColor = this.color;
        }

        setPointsForMeshAndColor(originalMesh, tempColor);
        bigBackground.transform.localScale = bigBackground.transform.localScale;
    }

    internal void setInUse(bool inUse)
    {
        this.usedByPlayer = inUse;
    }

    public bool isInUseByPlayer()
    {
        return usedByPlayer;
    }

    public void disableGraphics()
    {
        bigBackground.gameObject.SetActive(false);
    }

    public void enableGraphics()
    {
        bigBackground.gameObject.SetActive(true);
    }

    internal void setID(int i)
    {
        this.ID = i;
    }

    public int getID()
    {
        return ID;
    }

    /// <summary>
    /// Always false: this input keeps no held state.
    /// </summary>
    public bool seriouslyDudeIsSomeonePushingYouRightNow()
    {
        return false;
    }
}
