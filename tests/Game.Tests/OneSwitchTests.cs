using System;
using UnityEngine;
using Xunit;

public class OneSwitchTests : IDisposable
{
    // the mode is saved; a later test must not start in it
    public void Dispose()
    {
        PlayerPrefs.DeleteKey("IsOneSwitchModeActivatedKey");
        PlayerPrefs.Save();
    }

    static string TurnOn()
    {
        Player.ToMainMenu();
        string shown = "";
        for (int i = 0; i < 10; i++)
        {
            shown += Player.Do("key Space", "run 20", "show");
        }
        return shown;
    }

    // the scanning moves the focus on its own; a tap acts once it is on the wanted item
    static void TapOn(string item)
    {
        for (int i = 0; i < 100 && MainMenuController.Instance.currentGuardian.currentFocusHolder?.name != item; i++)
        {
            Engine.Step(5);
        }
        Assert.Equal(item, MainMenuController.Instance.currentGuardian.currentFocusHolder.name);
        Player.Do("key Space", "run 60");
    }

    [Fact]
    public void TenReleasesTurnTheModeOnAndATapActivatesTheFocusedButton()
    {
        string shown = TurnOn();
        Assert.Contains("one-switch:  | Keep pressing space for one-switch mode  -  5", shown);
        Assert.Contains("one-switch:  | Keep pressing space for one-switch mode  -  1", shown);
        Assert.Contains("one-switch: One-switch mode active | Keep space pressed to turn it off", shown);
        Assert.Contains("focus: Main_Practice_Button", Player.Do("show"));
        Assert.Contains("i IsOneSwitchModeActivatedKey 1", Player.Do("prefs"));
        shown = Player.Do("key Space", "run 60", "show");
        Assert.Contains("screen: ModeSelectionTrainingScreenParent", shown);
        Assert.Contains("focus: ModeTraining_Arena_Button", shown);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // a hold under four seconds only shows the countdown; a longer one turns the mode off, and releases count anew
    [Fact]
    public void ALongHoldOnTheMainMenuTurnsTheModeOff()
    {
        TurnOn();
        Assert.Contains("turn it off  -  2", Player.Do("hold Space", "run 150", "show"));
        Assert.Contains("one-switch: One-switch mode active | Keep space pressed to turn it off\n", Player.Do("release Space", "run 10", "show").Replace("\r", ""));
        Player.Do("hold Space", "run 250");
        Assert.False(OneSwitchManager.Instance.oneSwitchModeActive);
        Assert.Contains("i IsOneSwitchModeActivatedKey 0", Player.Do("prefs"));
        Assert.DoesNotContain("one-switch", Player.Do("release Space", "run 10", "key Space", "run 10", "show"));
        string shown = "";
        for (int i = 0; i < 4; i++)
        {
            shown += Player.Do("key Space", "run 10", "show");
        }
        Assert.Contains("one-switch mode  -  5", shown);
    }

    [Fact]
    public void TheScanOnPlayerSelectReachesBack()
    {
        TurnOn();
        Player.ToPlayerSelect();
        TapOn("PlayerSelect_Back_Button");
        Assert.Contains("screen: LevelSelectScreenParent", Player.Do("show"));
    }

    // the edition names itself on the main menu and turns the mode on at the fourth release
    [Fact]
    public void InTheEditionFourReleasesTurnTheModeOn()
    {
        Program.Start("--one-switch-edition");
        Assert.Contains("one-switch: One-Switch Edition | Keep pressing space for one-switch mode\n", Player.Do("run 120", "key Return", "run 150", "show").Replace("\r", ""));
        Player.Do("key Space", "run 20", "key Space", "run 20", "key Space", "run 20");
        Assert.False(OneSwitchManager.Instance.oneSwitchModeActive);
        Assert.Contains("one-switch: One-switch mode active", Player.Do("key Space", "run 20", "show"));
    }

    // Space alone: join on player select, start, pause with a hold in the game and quit to the menus
    [Fact]
    public void SpaceAloneRunsAPracticeGameAndBack()
    {
        TurnOn();
        TapOn("Main_Practice_Button");
        TapOn("ModeTraining_Arena_Button");
        TapOn("MapSelect_Next_Button");
        TapOn("oneSwitchSpacePlayerSelector");
        Assert.Contains("joined: Red Space", Player.Do("show"));
        TapOn("PlayerSelect_StartGame_Button");
        Player.Do("run 60");
        TapOn("DescripionLoading_Start_Button");
        Assert.Contains("state: running", Player.Do("run 300", "show"));
        Assert.Contains("screen: GamePauseMainParent, game", Player.Do("hold Space", "run 100", "release Space", "run 30", "show"));
        Assert.True(GlobalData.isGamePaused());
        TapOn("GamePause_Quit_Button");
        Assert.Contains("screen: ModeSelectionTrainingScreenParent\n", Player.Do("run 120", "show").Replace("\r", ""));
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
