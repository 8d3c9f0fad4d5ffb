using System.Collections.Generic;

public class TeamInGame
{
    private Teams teamNumber;
    private ColorContainer teamColor;
    private bool isEvil;
    private List<PlayerData> members = new List<PlayerData>();

    public TeamInGame(Teams number, ColorContainer color, bool isEvil)
    {
        teamNumber = number;
        teamColor = color;
        this.isEvil = isEvil;
    }

    public Teams TeamNumber
    {
        get
        {
            return teamNumber;
        }
    }

    public ColorContainer TeamColor
    {
        get
        {
            return teamColor;
        }
    }

    public bool IsEvil
    {
        get
        {
            return isEvil;
        }
    }

    // The list itself, not a copy: each new PlayerData adds itself here.
    public List<PlayerData> getMembers()
    {
        return members;
    }

    // Teams are compared by number, so a team object kept from an earlier game still matches.
    public bool sameTeam(TeamInGame other)
    {
        return sameTeam(other.teamNumber);
    }

    public bool sameTeam(Teams number)
    {
        return number != Teams.none && number == teamNumber;
    }
}
