// Team 1 is 0: a TeamNumber of 0 means the left side. Team1 is the same value as team1.
public enum Teams
{
    team1,
    team2,
    none,
    Team1 = team1
}
