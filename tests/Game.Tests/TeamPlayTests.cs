using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TeamPlayTests
{
    // Play, the mode so many places below Arena (Rain 2, Goal 3), the first map, four players and start:
    // A and S (Red, Green) make team 1, L and K (Blue, Yellow) team 2
    static string StartGame(int modeBelowArena, params string[] onMapSelection)
    {
        Player.ToMainMenu();
        Player.ToPlayerSelect(modeBelowArena, onMapSelection);
        Player.Do("key A", "key L", "key S", "key K", "run 30", "key Return", "run 120", "key Return");
        return Player.Until("state: respawning", 600, 30);
    }

    static int X(string shown, string color)
    {
        return int.Parse(Regex.Match(shown, color + @" \w+ at \((-?\d+),").Groups[1].Value);
    }

    // the teams circle on their own sides; once released, team 2 turns in place and team 1's avatars fly on,
    // colour the rain and break team 2's walls, the last with its own sound; then the next game counts down
    [Fact]
    public void RainIsWonByTheTeamThatKeepsItsWalls()
    {
        string shown = StartGame(2);
        Assert.Contains("mode: RainPlay", shown);
        Assert.Contains("walls standing: team 1 5, team 2 5", shown);
        Assert.True(X(shown, "Red") < 0 && X(shown, "Green") < 0 && X(shown, "Blue") > 0 && X(shown, "Yellow") > 0);
        Assert.False(MapManager.Instance.rainStuff.activeSelf);
        Player.Until("state: running", 300, 30);
        Player.Do("key L", "key K");
        shown = Player.Until("banner:", 9000, 30);
        Assert.Contains("banner: Team 1 / ", shown);
        Assert.Contains("walls standing: team 1 5, team 2 0", shown);
        Assert.Contains("players: Red 1, Blue 0, Green 1, Yellow 0", shown);
        Assert.Equal(4, SoundManager.TimesPlayed("RainWallExplodes"));
        Assert.Equal(1, SoundManager.TimesPlayed("RainWallExplodes_Final"));
        Assert.Contains("restart in: 14", Player.Until("restart in: 14", 600, 30));
        shown = Player.Until("state: respawning", 1200, 30);
        Assert.Contains("walls standing: team 1 5, team 2 5", shown);
        Assert.Contains("players: Red 0, Blue 0, Green 0, Yellow 0", shown);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // everyone starts in the middle; team 2 turns in place there while team 1 flies on, and team 2's goals go first
    [Fact]
    public void GoalIsWonByTheTeamThatKeepsItsGoals()
    {
        string shown = StartGame(3);
        Assert.Contains("mode: GoalPlay", shown);
        Assert.Contains("walls standing: team 1 3, team 2 3", shown);
        Player.Until("state: running", 300, 30);
        Player.Do("key L", "key K");
        shown = Player.Until("banner:", 9000, 30);
        Assert.Contains("banner: Team 1 / ", shown);
        Assert.Contains("players: Red 1, Blue 0, Green 1, Yellow 0", shown);
        int team1Left = int.Parse(Regex.Match(shown, @"walls standing: team 1 (\d), team 2 0").Groups[1].Value);
        Assert.Equal(1, SoundManager.TimesPlayed("GoalWallExplodes_Last"));
        Assert.Equal(2 + 3 - team1Left, SoundManager.TimesPlayed("GoalWallExplodes"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // golden goal leaves one wall or goal a side, and the first to fall ends the game for its team; without the centre wall the rain border shows
    [Fact]
    public void GoldenGoalEndsAtTheFirstWall()
    {
        PlayerPrefs.DeleteAll();
        string shown = StartGame(2, "key DownArrow", "key Return", "run 60", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key RightArrow",
            "key DownArrow", "key RightArrow", "key Escape", "run 60");
        MainMenuController.Instance.optionMenuSelector.RainDataController.reactToSelection(null, 0);
        Assert.Contains("walls standing: team 1 1, team 2 1", shown);
        Assert.True(MapManager.Instance.rainStuff.activeSelf);
        Player.Until("state: running", 300, 30);
        Player.Do("key L", "key K");
        string winner = Player.Until("walls standing: team 1 1, team 2 1", 9000, 30, true).Contains("walls standing: team 1 1, team 2 0") ? "1" : "2";
        shown = Player.Until("banner:", 300, 30);
        Assert.Contains("banner: Team " + winner + " / ", shown);
        Assert.Equal(1, SoundManager.TimesPlayed("RainWallExplodes"));
        Assert.Equal(0, SoundManager.TimesPlayed("RainWallExplodes_Final"));

        shown = StartGame(3, "key DownArrow", "key Return", "run 60", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key RightArrow",
            "key Escape", "run 60");
        MainMenuController.Instance.optionMenuSelector.GoalDataController.reactToSelection(null, 0);
        PlayerPrefs.DeleteAll();
        Assert.Contains("walls standing: team 1 1, team 2 1", shown);
        winner = Player.Until("walls standing: team 1 1, team 2 1", 9000, 30, true).Contains("walls standing: team 1 1, team 2 0") ? "1" : "2";
        shown = Player.Until("banner:", 300, 30);
        Assert.Contains("banner: Team " + winner + " / ", shown);
        Assert.Contains(winner == "1" ? "players: Red 1, Blue 0, Green 1, Yellow 0" : "players: Red 0, Blue 1, Green 0, Yellow 1", shown);
        Assert.Equal(0, SoundManager.TimesPlayed("GoalWallExplodes_Last"));
    }

    // a team loses with its last wall, not before; last walls of both teams in one step are a draw, which scores nobody
    [Fact]
    public void TheLastWallDecidesAndADrawScoresNobody()
    {
        StartGame(2);
        Player.Until("state: running", 300, 30);
        RainPointWall[] team1 = UniversalGameController.Instance.rainPointWallManager.GetComponentsInChildren<RainPointWall>().Where(w => w.Team.TeamNumber == Teams.team1).ToArray();
        foreach (RainPointWall wall in team1.Skip(1))
        {
            wall.disappear();
        }
        string shown = Player.Do("run 160", "show");
        Assert.Contains("walls standing: team 1 1, team 2 5", shown);
        Assert.Contains("state: running", shown);
        team1[0].disappear();
        shown = Player.Until("banner:", 300, 30);
        Assert.Contains("banner: Team 2 / ", shown);
        Assert.Contains("players: Red 0, Blue 1, Green 0, Yellow 1", shown);
        Assert.Equal(1, SoundManager.TimesPlayed("RainWallExplodes_Final"));

        StartGame(2);
        Player.Until("state: running", 300, 30);
        foreach (RainPointWall wall in UniversalGameController.Instance.rainPointWallManager.GetComponentsInChildren<RainPointWall>())
        {
            wall.disappear();
        }
        shown = Player.Until("banner:", 300, 30);
        Assert.Contains("banner: ", shown);
        Assert.Contains("players: Red 0, Blue 0, Green 0, Yellow 0", shown);
        Assert.Contains("restart in: 14", Player.Until("restart in: 14", 600, 30));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // a sphere of the goal's own team bursts on it with its sound and leaves it standing; one of the other team takes it
    [Fact]
    public void FriendlySphereBurstsOnItsOwnGoal()
    {
        StartGame(3);
        Player.Until("state: running", 300, 30);
        UniversalGameController u = UniversalGameController.Instance;
        GoalWall goal = u.goalWallManager.GetComponentsInChildren<GoalWall>().First(w => w.Team.TeamNumber == Teams.team1);
        InkDroppletScript sphere = GlobalPrefabManager.getInkDroppletManager().GetActiveObjects().First(d => !d.HasBeenActivated());
        sphere.setOwner(u.playerAvatars.First(a => a.Player.Team.TeamNumber == Teams.team1), false, true);
        sphere.transform.position = goal.transform.position;
        Player.Do("run 2");
        Assert.Equal(InkDroppletScript.InkState.exploding, sphere.inkState);
        Assert.Equal(GoalWall.GoalWallState.normal, goal.CurrentState);
        Assert.True(SoundManager.TimesPlayed("DroppletExplodesAfterGoalHit") > 0);
        Assert.Equal(0, SoundManager.TimesPlayed("GoalWallExplodes"));

        sphere = GlobalPrefabManager.getInkDroppletManager().GetActiveObjects().First(d => !d.HasBeenActivated());
        sphere.setOwner(u.playerAvatars.First(a => a.Player.Team.TeamNumber == Teams.team2), false, true);
        sphere.transform.position = goal.transform.position;
        Player.Do("run 2");
        Assert.Equal(InkDroppletScript.InkState.exploding, sphere.inkState);
        Assert.Equal(GoalWall.GoalWallState.disappearing, goal.CurrentState);
        Assert.Equal(1, SoundManager.TimesPlayed("GoalWallExplodes"));
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
