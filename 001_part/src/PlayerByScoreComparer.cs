using System.Collections.Generic;

// The highest score comes first, as PlayerData orders itself.
public class PlayerByScoreComparer : IComparer<PlayerData>
{
    public int Compare(PlayerData x, PlayerData y)
    {
        return x.CompareTo(y);
    }
}
