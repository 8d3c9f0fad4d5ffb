using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests
{
    // from the main menu through Play, Arena and the map selection (the given keys there) to a running game of Red and Blue
    static void ToArenaGame(params string[] mapKeys)
    {
        Player.ToPlayerSelect(0, mapKeys);
        Player.Do("key A", "run 30", "key L", "run 30", "key Return", "run 120", "key Return", "run 400");
    }

    static string Line(string shown, string start)
    {
        return shown.Replace("\r", "").Split('\n').First(l => l.StartsWith(start));
    }

    static UniversalGameController.Gamestate State()
    {
        return UniversalGameController.Instance.gamestate;
    }

    [Fact]
    public void PauseThenResumeAfterTheCountdownContinuesTheSameRound()
    {
        Player.ToMainMenu();
        ToArenaGame();
        Assert.Equal(UniversalGameController.Gamestate.running, State());
        float music = SoundManager.GetVolumeMusic();
        string shown = Player.Do("key Escape", "show");
        Assert.Contains("screen: GamePauseMainParent, game", shown);
        Assert.Equal(0f, Time.timeScale);
        string avatars = Line(shown, "avatars:");
        shown = Player.Do("run 120", "show");
        Assert.Equal(avatars, Line(shown, "avatars:"));
        Assert.Contains("focus: GamePause_Resume_Button", shown);
        Assert.True(SoundManager.GetVolumeMusic() < music);
        Player.Do("key Return");
        List<string> countdown = new List<string>();
        List<UniversalGameController.Gamestate> states = new List<UniversalGameController.Gamestate>();
        for (int i = 0; i < 40 && (State() != UniversalGameController.Gamestate.running || countdown.Count == 0); i++)
        {
            shown = Player.Do("run 10", "show");
            states.Add(State());
            if (State() == UniversalGameController.Gamestate.restartingAfterPauseWithCountdown)
            {
                Assert.Equal(avatars, Line(shown, "avatars:"));
                countdown.Add(Line(shown, "countdown:"));
            }
        }
        Assert.Equal(new[] { "countdown: 3", "countdown: 2", "countdown: 1" }, countdown.Distinct());
        Assert.DoesNotContain(UniversalGameController.Gamestate.respawning, states);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(music, SoundManager.GetVolumeMusic());
        shown = Player.Do("run 30", "show");
        Assert.Contains("state: running", shown);
        Assert.Contains("players: Red 0, Blue 0", shown);
        Assert.DoesNotContain("countdown:", shown);
        Assert.NotEqual(avatars, Line(shown, "avatars:"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // the drawn random map is kept by a restart on the same map, the scores start again; a restart on a random map draws another
    [Fact]
    public void RestartOnTheSameMapKeepsTheMapAndResetsTheScoresRestartOnARandomMapChangesIt()
    {
        Player.ToMainMenu();
        ToArenaGame("key UpArrow", "key LeftArrow", "run 30", "key DownArrow");
        string map = GlobalData.getChosenMapIdentifier();
        Assert.NotEqual("Random", map);
        for (int i = 0; i < 100 && GlobalData.getPlayers().All(p => p.Score == 0); i++)
        {
            Player.Do("run 30");
        }
        Assert.Contains(GlobalData.getPlayers(), p => p.Score > 0);
        Player.Do("button Pause Button", "run 60", "key DownArrow", "key Return", "run 200");
        string shown = Player.Do("show");
        Assert.Contains("mode: ArenaPlay, map: " + map + ", state: respawning", shown);
        Assert.Contains("players: Red 0, Blue 0", shown);
        Assert.Equal(map, MapManager.Instance.allMaps.Single(m => m.gameObject.activeSelf).nameIdentifier);
        Player.Do("run 200", "button Pause Button", "run 60", "key DownArrow", "key DownArrow", "key Return", "run 200");
        Assert.NotEqual(map, GlobalData.getChosenMapIdentifier());
        Assert.Contains("state: respawning", Player.Do("show"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // the window losing the focus in a menu does nothing, not even later in the game; in a game it pauses one frame later
    [Fact]
    public void LosingTheWindowFocusPausesTheGameOnTheNextFrame()
    {
        Player.ToMainMenu();
        Player.Do("focus off", "run 5", "focus on");
        ToArenaGame();
        Assert.Contains("screen: none, game", Player.Do("show"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("screen: none, game", Player.Do("focus off", "show"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("screen: GamePauseMainParent, game", Player.Do("run 1", "show"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("focus: GamePause_Resume_Button", Player.Do("focus on", "run 60", "show"));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // the fade into the game hides the cursor: a first click on the pause button only brings it back, the next pauses;
    // quit leads to the practice modes with nothing of the game left running
    [Fact]
    public void QuitFromAPracticeGameReturnsToThePracticeModesWithTheGameCleared()
    {
        Player.ToMainMenu();
        Player.Do("click Main_Practice_Button", "run 60", "click ModeTraining_Arena_Button", "run 60", "click MapSelect_Next_Button", "run 60", "key A", "run 30");
        Player.Do("click PlayerSelect_StartGame_Button", "run 120", "click DescripionLoading_Start_Button", "run 400");
        Assert.True(Screen.lockCursor);
        Assert.Contains("screen: none, game", Player.Do("click pauseButton", "run 60", "show"));
        Assert.False(Screen.lockCursor);
        Assert.Contains("screen: GamePauseMainParent, game", Player.Do("click pauseButton", "run 60", "show"));
        string shown = Player.Do("click GamePause_Quit_Button", "run 200", "show");
        Assert.Contains("screen: ModeSelectionTrainingScreenParent\n", shown.Replace("\r", ""));
        Assert.Contains("music: MainMenuMusic0", shown);
        Assert.False(UniversalGameController.Instance.gameObject.activeSelf);
        Assert.DoesNotContain(MapManager.Instance.allMaps, m => m.gameObject.activeInHierarchy);
        Assert.Empty(GlobalPrefabManager.getInkDroppletManager().GetActiveObjects());
        Assert.False(GlobalData.isGamePaused());
        Assert.Equal(1f, Time.timeScale);
        // nor of its rules: in Arena play next, Blue's dropplets are a danger to Red
        Player.Do("key Escape", "run 60", "key UpArrow", "key Return", "run 60", "key Return", "run 60", "key Return", "run 60");
        Player.Do("key L", "run 30", "key Return", "run 120", "key Return", "run 400");
        PlayerAvatarScript red = UniversalGameController.Instance.playerAvatars.Single(a => a.PlayerColor.getName() == "Red");
        InkDroppletScript blue = null;
        for (int i = 0; i < 60 && blue == null; i++)
        {
            Engine.Step(30);
            blue = GlobalPrefabManager.getInkDroppletManager().GetActiveObjects().FirstOrDefault(d => d.inkState == InkDroppletScript.InkState.hostile && d.getOwner() != red);
        }
        Assert.False(blue.isFriendly(red));
        Assert.Equal(0, Engine.ExceptionCount);
        GlobalData.GameMode = GameMode.ArenaPlay;
    }
}
