using System;

public class PlayerData : IComparable<PlayerData>
{
    private SingleButtonInput input;
    private ColorContainer color;
    private int id;
    private TeamInGame team;

    public PlayerData(SingleButtonInput input, ColorContainer color, int id, TeamInGame team)
    {
        this.input = input;
        this.color = color;
        this.id = id;
        this.team = team;
        // The new player joins its team's member list; nobody else adds it.
        team.getMembers().Add(this);
    }

    public SingleButtonInput Input
    {
        get
        {
            return input;
        }
    }

    public ColorContainer Color
    {
        get
        {
            return color;
        }
    }

    public TeamInGame Team
    {
        get
        {
            return team;
        }
    }

    public float Score { get; set; }

    public float ScoreGainedThisRound { get; set; }

    public PlayerAvatarScript Avatar { get; set; }

    // The highest score comes first.
    public int CompareTo(PlayerData other)
    {
        return other.Score.CompareTo(Score);
    }
}
