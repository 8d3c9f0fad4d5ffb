using System.Collections.Generic;
using UnityEngine;

// One small table per kind of graphic, so splines look smooth at every resolution. Avatars and
// droplets are looked up by pixels per world unit, the others by their size in pixels.
public class DensityAndAliasingChooser
{
    private List<DensityAndAliasingData> table = new List<DensityAndAliasingData>();

    // Triples of size, vertex density and aliasing width.
    private DensityAndAliasingChooser(params float[] entries)
    {
        for (int i = 0; i < entries.Length; i += 3)
        {
            table.Add(new DensityAndAliasingData(entries[i], (int)entries[i + 1], entries[i + 2]));
        }
    }

    public static DensityAndAliasingChooser getRailChooser()
    {
        return new DensityAndAliasingChooser(50, 4, 2f, 200, 8, 1.5f, 800, 16, 1f, 2000, 32, 0.8f);
    }

    public static DensityAndAliasingChooser getPlayerAvatarChooser()
    {
        return new DensityAndAliasingChooser(0.25f, 6, 4f, 0.5f, 8, 2f, 1f, 12, 1f, 2f, 16, 0.5f);
    }

    public static DensityAndAliasingChooser getInkDroppletChooser()
    {
        return new DensityAndAliasingChooser(0.25f, 4, 4f, 0.5f, 6, 2f, 1f, 8, 1f, 2f, 12, 0.5f);
    }

    public static DensityAndAliasingChooser getMenuBackgroundCircleChooser()
    {
        return new DensityAndAliasingChooser(200, 16, 1.5f, 800, 32, 1f, 2000, 64, 0.8f);
    }

    public static DensityAndAliasingChooser GetGoalChooser()
    {
        return new DensityAndAliasingChooser(50, 4, 2f, 200, 8, 1.5f, 800, 16, 1f);
    }

    // The entry tuned for the size nearest to the given one.
    public DensityAndAliasingData getBestDensityAndAliasingDataFor(float size)
    {
        DensityAndAliasingData best = table[0];
        foreach (DensityAndAliasingData data in table)
        {
            if (Mathf.Abs(data.Size - size) < Mathf.Abs(best.Size - size))
            {
                best = data;
            }
        }
        return best;
    }
}
