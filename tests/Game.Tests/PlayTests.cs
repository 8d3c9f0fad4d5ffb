using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{

    const UniversalGameController.Gamestate Running = UniversalGameController.Gamestate.running;
    const UniversalGameController.Gamestate ScoreBoard = UniversalGameController.Gamestate.scoreBoard;
    const UniversalGameController.Gamestate Waiting = UniversalGameController.Gamestate.scoreboardWaitingForCountdown;

    static UniversalGameController Game
    {
        get { return UniversalGameController.Instance; }
    }

    static bool blastSeen;

    static string UntilState(params UniversalGameController.Gamestate[] states)
    {
        for (int i = 0; i < 6000 && !states.Contains(Game.gamestate) && !BannerShown(); i += 5)
        {
            Player.Do("run 5");
            blastSeen |= GlobalPrefabManager.getBlastManager().GetActiveObjects().Count > 0;
        }
        return Player.Do("show");
    }

    static bool BannerShown()
    {
        return Game.scoreBoard.scoreLabels.finalMessage.gameObject.activeInHierarchy;
    }

    // the circle the body would orbit from here, a turn a second anticlockwise, reaches past a wall
    static bool OrbitMeetsAWall(Rigidbody body, Vector3 arena)
    {
        Vector3 v = body.velocity, centre = body.position + new Vector3(-v.y, v.x) / (2 * Mathf.PI);
        float radius = v.magnitude / (2 * Mathf.PI);
        return Mathf.Abs(centre.x) + radius > arena.x || Mathf.Abs(centre.y) + radius > arena.y;
    }

    static List<PlayerData> ByScore()
    {
        return GlobalData.getPlayers().OrderByDescending(p => p.Score).ToList();
    }

    // a key, a gamepad button, a gamepad axis once the option allows it, and a mouse button: each joins a player of its own, and the same again takes them out
    [Fact]
    public void PlayersJoinEachWithAButtonOfTheirOwn()
    {
        Player.ToMainMenu();
        Player.Do("key DownArrow", "key DownArrow", "key Return", "run 60", "key DownArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key RightArrow", "key Escape", "run 60", "key UpArrow", "key UpArrow");
        Player.ToPlayerSelect();
        Assert.Contains("joined: Red A, Blue Pad 2 Key 3, hint", Player.Do("key A", "run 10", "key Joystick2Button3", "run 10", "show"));
        string[] axis = { "axis joystick 1 axis 2 -1", "run 10", "axis joystick 1 axis 2 0", "run 10", "show" };
        Assert.Contains("joined: Red A, Blue Pad 2 Key 3, Green Pad 1 Axis 2 -, hint", Player.Do(axis));
        Assert.Contains("joined: Red A, Blue Pad 2 Key 3, hint", Player.Do(axis));
        Assert.Contains("screen: DescriptionLoadingScreenParent", Player.Do("key Mouse1", "run 10", "key Return", "run 120", "show"));
        Assert.Equal(new[] { "Red A", "Blue Pad 2 Key 3", "Green Mouse Button 1" }, GlobalData.getPlayers().Select(p => p.Color.getName() + " " + p.Input.getDescription()));
        Assert.Equal(0, Engine.ExceptionCount);
        PlayerPrefs.DeleteAll();
    }

    // the keys that work the menu join nobody, nor does an axis while the option is off; twelve players at most
    [Fact]
    public void MenuKeysAndADisallowedAxisJoinNobodyAndTwelveIsTheMost()
    {
        Player.ToMainMenu();
        Player.ToPlayerSelect();
        Assert.Contains("joined: , hint", Player.Do("axis joystick 1 axis 1 1", "key UpArrow", "key DownArrow", "run 10", "axis joystick 1 axis 1 0", "show"));
        string[] keys = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M" };
        Player.Do(keys.Select(k => "key " + k).ToArray());
        Assert.Contains("joined: Red A, Blue B, Green C, Yellow D, ", Player.Do("run 30", "show"));
        Assert.Equal(12, MainMenuController.Instance.playerSelector.GetComponentsInChildren<PlayerIndicator2>().Length);
        Assert.DoesNotContain(" M,", Player.Do("show"));
    }

    // 3-2-1, the avatars leave the circle and answer their own keys; one that orbits into a wall stays inside; rounds are
    // scored, with droplets hitting the walls, until one leads by two at the points to win; the banner names the winner, and the restart countdown, shortened by presses, starts the next game
    [Fact]
    public void AnArenaGameIsPlayedToItsWinnerAndTheRestartCountdownStartsTheNext()
    {
        blastSeen = false;
        Player.StartGame(0, "A", "L");
        string shown = Player.Until("countdown: 3", 3000, 5);
        Assert.True(shown.Contains("Red inCircle") && shown.Contains("Blue inCircle") && shown.Contains("state: respawning"));
        Assert.Contains("countdown: 2", Player.Until("countdown: 2", 3000, 5));
        Assert.Contains("countdown: 1", Player.Until("countdown: 1", 3000, 5));
        shown = UntilState(Running);
        Assert.True(shown.Contains("Red flying") && shown.Contains("Blue flying") && !shown.Contains("countdown"));
        shown = Player.Do("key A", "show");
        Assert.True(shown.Contains("Red orbiting") && shown.Contains("Blue flying"));
        Assert.Contains("Blue orbiting", Player.Do("run 30", "key L", "show"));
        Player.Do("run 30", "key A", "run 30", "key L");
        Vector3 arena = GlobalData.getCurrentMapBounds().max;
        Rigidbody red = GlobalData.getPlayers()[0].Avatar.playerBody.GetComponent<Rigidbody>();
        for (int i = 0; i < 600 && !OrbitMeetsAWall(red, arena); i++)
        {
            Player.Do("run 1");
        }
        Assert.Contains("Red orbiting", Player.Do("key A", "show"));
        for (int i = 0; i < 1000; i += 5)
        {
            Player.Do("run 5");
            Assert.True(Mathf.Abs(red.position.x) < arena.x && Mathf.Abs(red.position.y) < arena.y);
        }
        Assert.Contains("Red orbiting", Player.Do("show"));
        Player.Do("key A");

        int toWin = Engine.AllObjects.Select(g => g.GetComponent<GlobalVariablesSetter>()).First(s => s != null).pointsPerPlayerToWinRound;
        Assert.Equal(toWin, GlobalData.pointsPerPlayerToWinRound);
        Assert.Equal(toWin, GlobalData.getPointsToWinRound());
        for (int round = 0; round < 10 && !BannerShown(); round++)
        {
            float before = GlobalData.getPlayers().Sum(p => p.Score);
            shown = UntilState(ScoreBoard);
            Assert.Matches("dropplets: .*(Red|Blue) hostile", shown);
            Assert.True(Game.getActiveAvatars().Count <= 1);
            Assert.Equal(before + Game.getActiveAvatars().Count, GlobalData.getPlayers().Sum(p => p.Score));
            shown = UntilState(Waiting);
            List<PlayerData> ranked = ByScore();
            bool won = ranked[0].Score >= toWin && ranked[0].Score > ranked[1].Score + 1;
            Assert.Equal(won, BannerShown());
            if (!won)
            {
                string[] board = shown.Split('\n').First(l => l.StartsWith("score board: ")).Substring(13).Trim().Split(", ");
                Assert.Equal(ranked.Select(p => p.Score), board.Select(l => float.Parse(l.Split(' ')[1])));
                Assert.All(board, l => Assert.Equal(GlobalData.getPlayers().First(p => p.Color.getName() == l.Split(' ')[0]).Score, float.Parse(l.Split(' ')[1])));
                UntilState(Running);
                Player.Do("run 100", "key L", "run 25", "key L");
            }
        }
        Assert.True(blastSeen);
        Assert.True(SoundManager.TimesPlayed("DroppletHitWall") > 0);
        Assert.Contains("banner: " + ByScore()[0].Color.getName() + " / ", Player.Do("show"));

        Player.Until("restart in: 14", 3000, 5);
        Assert.Contains("restart in: 10", Player.Do("key A", "key A", "show"));
        Player.Do("key L", "key L", "key L", "key L", "key L");
        shown = Player.Until("countdown: 3", 3000, 5);
        Assert.True(shown.Contains("state: respawning") && !shown.Contains("banner"));
        Assert.All(GlobalData.getPlayers(), p => Assert.Equal(0, p.Score));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // in Trails an avatar collects white droplets into its tail; a quick double press shoots the first of the tail ahead.
    // Arena played next, from the pause menu's quit, collects no tails: its droplets turn hostile
    [Fact]
    public void InTrailsTheTailGrowsAndADoublePressShootsItsFirst()
    {
        Player.StartGame(1, "A", "L");
        UntilState(Running);
        PlayerBody red = GlobalData.getPlayers()[0].Avatar.playerBody;
        Assert.Empty(red.followers);
        for (int i = 0; i < 3000 && !(red.followers.Count >= 2 && red.followers[0].canBeShot() && !red.IsGrinding()); i++)
        {
            Player.Do("run 1");
        }
        Assert.Matches("Red flying at \\([-0-9, ]+\\) tail 2", Player.Do("show"));
        InkDroppletScript first = red.followers[0], second = red.followers[1];
        Player.Do("key A", "key A");
        Assert.Equal(InkDroppletScript.FollowerState.shotSharp, first.FollowingState);
        Assert.Equal(new[] { second }, red.followers);
        Vector3 shot = first.GetComponent<Rigidbody>().velocity, flight = red.GetComponent<Rigidbody>().velocity;
        Assert.Equal(450f, shot.magnitude, 1);
        Assert.True(Vector3.Dot(shot.normalized, flight.normalized) > 0.999f);
        Player.Do("key Escape", "run 60", "key DownArrow", "key DownArrow", "key DownArrow", "key Return", "run 200", "key UpArrow", "key Return", "run 60", "key Return", "run 60");
        Player.Do("key Return", "run 120", "key Return");
        UntilState(Running);
        string shown = Player.Until("hostile", 3000, 5);
        Assert.True(shown.Contains("mode: ArenaPlay") && !shown.Contains("tail") && !shown.Contains("neutral"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // three players: the first death gives both others a point and the round goes on; it ends when one is left
    [Fact]
    public void ARoundGoesOnUntilOneIsLeft()
    {
        Player.StartGame(0, "A", "B", "C");
        UntilState(Running);
        for (int i = 0; i < 6000 && Game.getActiveAvatars().Count == 3; i++)
        {
            Player.Do("run 1");
        }
        Assert.Equal(Running, Game.gamestate);
        Assert.Equal(new float[] { 1, 1, 0 }, ByScore().Select(p => p.Score));
        Assert.All(Game.getActiveAvatars(), a => Assert.Equal(1, a.Player.Score));
        for (int i = 0; i < 6000 && Game.getActiveAvatars().Count == 2; i++)
        {
            Player.Do("run 1");
        }
        Assert.Equal(ScoreBoard, Game.gamestate);
        Assert.Equal(new float[] { 2, 1, 0 }, ByScore().Select(p => p.Score));
        Assert.Equal(2, Game.getActiveAvatars().Single().Player.Score);
    }

    // with three players the leader wins at (3 - 1) x the points per player, and only when two points ahead;
    // the next game's banner reports its appearance once, as the first did
    [Fact]
    public void TheGameIsWonAtThePointsToWinWhenTwoAhead()
    {
        Player.StartGame(0, "A", "B", "C");
        Player.Do("run 60");
        Assert.Equal(2 * GlobalData.pointsPerPlayerToWinRound, GlobalData.getPointsToWinRound());
        List<PlayerData> players = new List<PlayerData>(GlobalData.getPlayers());
        int toWin = GlobalData.getPointsToWinRound();
        foreach (int[] scores in new[] { new[] { toWin, toWin - 1, 0 }, new[] { toWin - 1, 0, 0 }, new[] { toWin - 2, toWin, toWin - 2 } })
        {
            for (int i = 0; i < 3; i++)
            {
                players[i].Score = scores[i];
            }
            Game.endRoundAndShowScoreboard(false);
            Assert.Equal(scores[1] == toWin, Game.scoreBoard.scoreLabels.GameFinished);
        }
        Assert.Equal(players[1].Color.getName(), Game.scoreBoard.scoreLabels.finalMessage.winnerName.GetText());
        Player.Until("restart in: 14", 3000, 5);
        Player.Do("key A", "key B", "key C", "key A", "key B", "key C", "key A");
        Player.Until("countdown: 3", 3000, 5);
        players[0].Score = toWin;
        Game.endRoundAndShowScoreboard(false);
        Player.Until("restart in", 3000, 5);
        MoveInPlaceWithCurve slide = Game.scoreBoard.scoreLabels.finalMessage.bonusMessageParent;
        Assert.Single(Player.Listeners(typeof(MoveInPlaceWithCurve), "MovementStoppedEventHandler", slide));
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
