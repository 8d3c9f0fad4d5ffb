// The arena's versus play is also spelled FreeForAll and Campaign by the score board.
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
    Tutorial,
    FreeForAll = ArenaPlay,
    Campaign = ArenaPlay
}
