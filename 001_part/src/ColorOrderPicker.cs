using System.Collections.Generic;

// Hands out the player colours to joining players: the free colour with the best score from the
// last game first, so the winner gets its colour back.
public class ColorOrderPicker
{
    private List<ColorContainer> freeColors;

    public void Initialize(List<ColorContainer> playerColors)
    {
        freeColors = new List<ColorContainer>(playerColors);
    }

    public ColorContainer getNextColor()
    {
        ColorContainer best = null;
        foreach (ColorContainer color in freeColors)
        {
            if (best == null || color.ScoreDuringLastGame > best.ScoreDuringLastGame)
            {
                best = color;
            }
        }
        freeColors.Remove(best);
        return best;
    }

    public void returnColor(ColorContainer color)
    {
        freeColors.Add(color);
    }
}
