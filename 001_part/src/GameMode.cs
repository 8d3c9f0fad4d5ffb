// The arena's versus play is also spelled FreeForAll and Campaign by the score board, and Tutorial by the droplets.
public enum GameMode
{
    ArenaPlay,
    ArenaPractice,
    TrailsPlay,
    TrailsPractice,
    RainPlay,
    RainPractice,
    GoalPlay,
    GoalPractice,
    Tutorial = ArenaPlay,
    FreeForAll = ArenaPlay,
    Campaign = ArenaPlay
}
