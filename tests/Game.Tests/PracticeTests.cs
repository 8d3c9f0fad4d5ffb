using System;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class PracticeTests
{
    const string ArenaKey = "practice_Arena_score_0_players_on_Classic";

    // Practice from the main menu, the mode (0 Arena, 1 Trails, 2 Rain), Classic, A joins, start, until the round runs
    static string StartPractice(int mode)
    {
        PlayerPrefs.DeleteAll();
        Player.ToMainMenu();
        Player.Do("key DownArrow", "key Return", "run 60");
        Player.Do(Enumerable.Repeat("key DownArrow", mode).ToArray());
        Player.Do("key Return", "run 60", "key Return", "run 60", "key A", "run 30", "key Return", "run 120", "key Return");
        return Player.Until("state: running");
    }

    // the next round of a practice game: its banner after the presses of A given as frames to wait before each
    static string NextRound(params int[] waits)
    {
        Player.Until("state: respawning");
        Player.Until("state: running");
        foreach (int wait in waits)
        {
            Player.Do("run " + wait, "key A");
        }
        return Player.Until("banner: ");
    }

    static int Activated()
    {
        return GlobalPrefabManager.getInkDroppletManager().GetActiveObjects().Count(d => d.HasBeenActivated());
    }

    // what the stand-in Steam client holds on the user's entry of a leaderboard
    static int Leaderboard(string key)
    {
        int score = -1;
        CallResult<LeaderboardScoresDownloaded_t> downloaded = CallResult<LeaderboardScoresDownloaded_t>.Create((entries, failed) =>
        {
            LeaderboardEntry_t entry;
            SteamUserStats.GetDownloadedLeaderboardEntry(entries.m_hSteamLeaderboardEntries, 0, out entry, null, 0);
            score = entry.m_nScore;
        });
        CallResult<LeaderboardFindResult_t> found = CallResult<LeaderboardFindResult_t>.Create((board, failed) =>
            downloaded.Set(SteamUserStats.DownloadLeaderboardEntries(board.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 0)));
        found.Set(SteamUserStats.FindOrCreateLeaderboard(key, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
        Engine.Step(3);
        return score;
    }

    // one player against the black avatars: the round ends at the player's death and scores the droplets activated;
    // a new record is kept, shown, handed to Steam and listed on the map selection; an equal or worse round keeps it
    [Fact]
    public void APracticeRoundSavesANewRecordAndAWorseOneKeepsIt()
    {
        StartPractice(0);
        UniversalGameController game = UniversalGameController.Instance;
        Assert.True(game.evilAvatars.Count > 0 && game.evilAvatars.All(a => a.isEvil && a.PlayerColor == GlobalColors.Black && a.gameObject.activeSelf));
        string first = Player.Do("run 60", "key A") + Player.Until("banner: ");
        Assert.Contains("avatars: Red out", first);
        Assert.Contains("players: Red " + Activated() + "\n", first.Replace("\r", ""));
        Assert.Contains("banner: You scored 5 points / New record!", first);
        Assert.Equal(5, PlayerPrefs.GetInt(ArenaKey));

        Assert.Contains("banner: You scored 5 points / One more point for the record!", NextRound());
        Assert.Contains("banner: You scored 4 points / Your record is 5", NextRound(20, 20));
        Assert.Equal(5, PlayerPrefs.GetInt(ArenaKey));

        string tables = Player.Do("key Escape", "run 60", "key DownArrow", "key DownArrow", "key DownArrow", "key Return", "run 200", "key Return", "run 60", "show");
        Assert.Contains("map shown: Classic", tables);
        Assert.Contains("records: 1:5\n", tables.Replace("\r", ""));
        Assert.Equal(5, Leaderboard(ArenaKey));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // Trails scores the longest tail a player had, not the black avatars' longer ones; Rain scores the droplets
    // activated until the player's side has lost its walls
    [Fact]
    public void EachPracticeModeScoresByItsOwnRule()
    {
        StartPractice(1);
        Player.Do("run 150", "key A");
        UniversalGameController game = UniversalGameController.Instance;
        int longest = 0, longestBlack = 0;
        while (game.gamestate == UniversalGameController.Gamestate.running)
        {
            Engine.Step();
            longest = Math.Max(longest, game.playerAvatars[0].playerBody.followers.Count);
            longestBlack = Math.Max(longestBlack, game.evilAvatars.Max(a => a.playerBody.followers.Count));
        }
        Assert.True(longest > 0 && longestBlack > longest);
        Assert.Equal(longest, game.playerAvatars[0].Player.Score);
        Assert.Contains("banner: You scored " + longest + " point", Player.Until("banner: "));

        StartPractice(2);
        Player.Do("run 900");
        game = UniversalGameController.Instance;
        foreach (RainPointWall wall in game.rainPointWallManager.GetComponentsInChildren<RainPointWall>().Where(w => !w.Team.IsEvil))
        {
            wall.disappear();
        }
        while (game.gamestate == UniversalGameController.Gamestate.running)
        {
            Engine.Step();
        }
        int activated = Activated();
        string rain = Player.Until("banner: ");
        Assert.True(activated > 0);
        Assert.Contains("players: Red " + activated + "\n", rain.Replace("\r", ""));
        Assert.Contains("banner: You scored " + activated + " points / New record!", rain);
        Assert.Equal(activated, PlayerPrefs.GetInt("practice_Rain_score_0_players_on_Classic"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // a better score on the leaderboard (from another computer) becomes the local record, and is not sent on to the
    // leaderboard of the random map, whose local score it raises
    [Fact]
    public void ABetterLeaderboardScoreBecomesTheRecordWithoutGoingBack()
    {
        PlayerPrefs.DeleteAll();
        Engine.Reset();
        GlobalData.GameMode = GameMode.ArenaPlay;
        bool steam = SteamManager.Initialized;
        CallResult<LeaderboardFindResult_t> found = CallResult<LeaderboardFindResult_t>.Create((board, failed) =>
            SteamUserStats.UploadLeaderboardScore(board.m_hSteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, 50, null, 0));
        found.Set(SteamUserStats.FindOrCreateLeaderboard(ArenaKey, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
        Scenes.Register(false);
        Engine.LoadScene("LoadingScene");
        string tables = Player.Do("run 120", "key Return", "run 150", "key DownArrow", "key Return", "run 60", "key Return", "run 60", "show");
        Assert.Contains("records: 1:50\n", tables.Replace("\r", ""));
        Assert.Equal(50, PlayerPrefs.GetInt(ArenaKey));
        Assert.Equal(50, PlayerPrefs.GetInt("practice_Arena_score_0_players_on_Random"));
        Assert.Equal(0, Leaderboard("practice_Arena_score_0_players_on_Random"));
    }
}
