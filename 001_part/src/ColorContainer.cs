using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class ColorContainer
{
    private Color32 color;
    private int id;

    public ColorContainer(Color32 color, int id)
    {
        this.color = color;
        this.id = id;
    }

    public Color32 Color
    {
        get
        {
            return color;
        }
    }

    // The index in the combined colour list of GlobalColors.
    public int ID
    {
        get
        {
            return id;
        }
    }

    public int ScoreDuringLastGame { get; set; }

    public bool sameColor(ColorContainer other)
    {
        return other != null && other.id == id;
    }

    // steps colours from startAlpha down to fully transparent; a curve eases the steps.
    public List<Color32> getFadeProgression(byte startAlpha, int steps, AnimationCurve curve = null)
    {
        List<Color32> progression = new List<Color32>();
        for (int i = 0; i < steps; i++)
        {
            float t = i / (float)(steps - 1);
            if (curve != null)
            {
                t = curve.Evaluate(t);
            }
            Color32 step = color;
            step.a = (byte)Mathf.Lerp(startAlpha, 0f, t);
            progression.Add(step);
        }
        return progression;
    }

    // Halfway to white.
    public Color32 getButtonHighlightColor()
    {
        return Color32.Lerp(color, new Color32(255, 255, 255, 255), 0.5f);
    }

    // A touch button flashes in its colour and fades out, one step a frame for half a second.
    public List<Color32> getHighlightingProgressionForButton()
    {
        return getFadeProgression(255, 30);
    }

    // The colour's name in the current language; the terms are Color/0, Color/1 and so on.
    public string getName()
    {
        return LocalizationManager.GetTermTranslation("Color/" + id);
    }
}
