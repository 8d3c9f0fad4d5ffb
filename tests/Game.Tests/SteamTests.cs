using System;
using System.IO;
using Steamworks;
using UnityEngine;
using Xunit;

public class SteamTests
{
    static bool Unlocked(string achievement)
    {
        bool achieved;
        SteamUserStats.GetAchievement(achievement, out achieved);
        return achieved;
    }

    // the stats come from Steam at the start; the restart countdown of a practice pressed to zero within a second
    // unlocks "Ain't nobody got time for that", which is set, stored, and reported back as stored
    [Fact]
    public void AnAchievementEarnedInAPlayedGameReachesSteam()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            PlayerPrefs.DeleteAll();
            Player.ToMainMenu();
            Player.Do("key DownArrow", "key Return", "run 60", "key Return", "run 60", "key Return", "run 60", "key A", "run 30", "key Return", "run 120", "key Return");
            Player.Until("restart in: 10");
            Assert.False(Unlocked("ACHIEVEMENT_SpeedyCountdown"));
            Player.Do("run 70", "key A", "key A", "key A", "key A", "key A");
            Assert.True(Unlocked("ACHIEVEMENT_SpeedyCountdown"));
            Assert.Contains("state: respawning", Player.Until("state: respawning"));
        }
        finally
        {
            Console.SetOut(console);
        }
        string said = log.ToString();
        Assert.Contains("Received stats and achievements from Steam", said);
        int stored = said.IndexOf("Achievement 'ACHIEVEMENT_SpeedyCountdown' unlocked!");
        Assert.True(stored > 0 && said.IndexOf("StoreStats - success", stored) > stored);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // "Immortal" (12 players, the winner never died) is not for a game with modifiers, which earns "Mix and match" instead
    [Fact]
    public void ImmortalIsNotForAGameWithModifiers()
    {
        foreach (bool modified in new[] { true, false })
        {
            PlayerPrefs.DeleteAll();
            Player.ToMainMenu();
            Player.Do("key Return", "run 60", "key Return", "run 60");
            if (modified)
            {
                Assert.Contains("modifiers: King of the Hill", Player.Do("key DownArrow", "key Return", "run 60", "key RightArrow", "key Escape", "run 60", "show"));
            }
            Player.Do("key Return", "run 60", "key A", "key B", "key C", "key D", "key E", "key F", "key G", "key H", "key I", "key J", "key K", "key L", "run 30", "key Return", "run 90", "key Return", "run 240");
            UniversalGameController game = UniversalGameController.Instance;
            game.playerAvatars[0].Player.Score = GlobalData.getPointsToWinRound() + 2;
            game.endRoundAndShowScoreboard(false);
            Player.Do("run 5");
            Assert.Equal(!modified, Unlocked("ACHIEVEMENT_Immortal"));
            Assert.Equal(modified, Unlocked("ACHIEVEMENT_Modification"));
            Assert.Equal(0, Engine.ExceptionCount);
            MainMenuController.Instance.optionMenuSelector.ArenaDataController.reactToSelection(null, 0);
        }
        PlayerPrefs.DeleteAll();
    }

    // with the developer's buttons shown, "RESET STATS AND ACHIEVEMENTS" takes back an achievement earned before
    [Fact]
    public void ResetStatsButtonClearsAnEarnedAchievement()
    {
        Program.Start("--debug-buttons");
        Player.Do("run 120");
        SteamUserStats.SetAchievement("ACHIEVEMENT_Fireworks");
        Player.Do("click RESET STATS AND ACHIEVEMENTS");
        Assert.False(Unlocked("ACHIEVEMENT_Fireworks"));
    }
}
