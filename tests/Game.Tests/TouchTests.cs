using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class TouchTests : IDisposable
{
    // the border width is kept in GlobalData and saved; each test starts from the default
    public TouchTests()
    {
        Dispose();
    }

    public void Dispose()
    {
        GlobalData.setGuiBorderPercentage(6);
        PlayerPrefs.DeleteKey("Option_Save_GuiBorderPercentage");
        PlayerPrefs.Save();
    }

    // from the main menu to the player select of Arena play; the border width option may be turned up first
    static void ToPlayerSelect(int borderSteps = 0)
    {
        Player.ToMainMenu();
        ToPlayerSelectFromMainMenu(borderSteps);
    }

    static void ToPlayerSelectFromMainMenu(int borderSteps = 0)
    {
        if (borderSteps > 0)
        {
            Player.Do("key DownArrow", "key DownArrow", "key Return", "run 60", "key DownArrow", "key DownArrow", "key DownArrow");
            for (int i = 0; i < borderSteps; i++)
            {
                Player.Do("key RightArrow", "run 20");
            }
            Player.Do("key Escape", "run 60", "key UpArrow", "key UpArrow");
        }
        Player.ToPlayerSelect();
    }

    static BigTouchButton Button(int number)
    {
        return MicroButtonManager.Instance.getTouchButtons()[number - 1];
    }

    static string Outline(int number)
    {
        RageSpline r = Button(number).bigBackground;
        return string.Join(" ", r.points.Select(p => p.point.x.ToString("0.0", CultureInfo.InvariantCulture) + "," + p.point.y.ToString("0.0", CultureInfo.InvariantCulture)));
    }

    static string StartGame(params string[] joins)
    {
        Player.Do(joins);
        return Player.Do("touch PlayerSelect_StartGame_Button", "run 120", "show");
    }

    // a touch joins as "Touch" and a second touch leaves; in the game the buttons in use share the ring, and a touch turns its avatar
    [Fact]
    public void ATouchJoinsOnPlayerSelectAndPressesItsButtonInTheGame()
    {
        ToPlayerSelect();
        Assert.Equal("0.1,59.9 0.1,40.1 19.9,40.1 19.9,59.9", Outline(1));
        Assert.Contains("joined: Red Touch, Blue Touch, Green Touch,", Player.Do("touch TouchButton1", "run 10", "touch TouchButton7", "run 10", "touch TouchButton3", "run 10", "show"));
        Assert.True(Button(3).isInUseByPlayer());
        Assert.Contains("joined: Red Touch, Blue Touch,", Player.Do("touch TouchButton3", "run 30", "show"));
        Assert.False(Button(3).isInUseByPlayer());
        Assert.Contains("players: Red 0, Blue 0", StartGame());
        Assert.Equal("19.9,19.9 19.9,40.1 69.9,40.1 69.9,59.9 0.1,59.9 0.1,0.1 29.9,0.1 29.9,19.9", Outline(1));
        Assert.Equal("70.1,59.9 70.1,40.1 80.1,40.1 80.1,19.9 30.1,19.9 30.1,0.1 99.9,0.1 99.9,59.9", Outline(7));
        Assert.Contains("avatars: Blue flying", Player.Do("touch DescripionLoading_Start_Button", "run 300", "show"));
        string shown = Player.Do("touch TouchButton1", "run 5", "show");
        Assert.Contains("Red orbiting", shown);
        Assert.Contains("Blue flying", shown);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // the border width option sizes the touch border only while touch buttons play; key players get a thin border
    [Fact]
    public void TheBorderWidthSizesTheTouchBorder()
    {
        ToPlayerSelect();
        StartGame("touch TouchButton1", "run 10", "touch TouchButton7", "run 30");
        Assert.Equal(0.18f, GlobalData.getPlayfieldBorderMarginAtCurrentResolution().x, 3);
        int enabled = MicroButtonManager.Instance.GetComponentsInChildren<MicroButton>(true).Count(b => b.HighlightingEnabled);
        ToPlayerSelect(2);
        StartGame("touch TouchButton1", "run 10", "touch TouchButton7", "run 30");
        Assert.Equal(0.3f, GlobalData.getPlayfieldBorderMarginAtCurrentResolution().x, 3);
        Assert.True(MicroButtonManager.Instance.GetComponentsInChildren<MicroButton>(true).Count(b => b.HighlightingEnabled) > enabled);
        ToPlayerSelect(2);
        Player.Do("key A", "run 10", "key L", "run 30", "key Return", "run 120");
        Assert.Equal(0.05f, GlobalData.getPlayfieldBorderMarginAtCurrentResolution().x, 3);
    }

    // on a touch platform the loading screen asks for a tap, and the first game waits with the tap-to-pause hint until a pause
    [Fact]
    public void OnATouchPlatformTheMobileHintsShowUntilThePlayerHasPaused()
    {
        PlayerPrefs.DeleteKey("TeachPlayerPauseByTouchMessageNoLongerNeedsShowing");
        Player.Start();
        Application.platform = RuntimePlatform.Android;
        Player.Do("run 5");
        SwitchObjectsOnMobile mobile = Engine.AllObjects.SelectMany(g => g.GetComponents<SwitchObjectsOnMobile>()).Single();
        Assert.True(mobile.mobileObjects[0].activeSelf);
        Assert.False(mobile.normalObjects[0].activeSelf);
        Player.Do("key Return", "run 150");
        ToPlayerSelectFromMainMenu();
        StartGame("touch TouchButton1", "run 10", "touch TouchButton7", "run 30");
        string shown = Player.Do("touch DescripionLoading_Start_Button", "run 300", "show");
        Assert.Contains("hint: tap here to pause", shown);
        Assert.Contains("state: scoreboardWaitingForCountdown", shown);
        Player.Do("touch pauseButton", "run 60", "touch GamePause_RestartSameMap_Button", "run 300");
        Assert.Contains("i TeachPlayerPauseByTouchMessageNoLongerNeedsShowing 1", Player.Do("prefs"));
        shown = Player.Do("show");
        Assert.DoesNotContain("hint:", shown);
        Assert.Contains("state: running", shown);
    }
}
