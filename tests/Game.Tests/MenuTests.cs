using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void KeysLeadToTheMapSelectionOfArenaPlayAndBackToTheMainMenu()
    {
        Player.ToMainMenu();
        string shown = Player.Do("key Return", "run 60", "show", "key Return", "run 60", "show");
        Assert.Contains("screen: ModeSelectionScreenParent\nguardian: ModeSelectionGuardian active, focus: Mode_Arena_Button", shown.Replace("\r", ""));
        Assert.Contains("screen: LevelSelectScreenParent\nguardian: MapSelectionGuardian active", shown.Replace("\r", ""));
        Assert.Contains("mode: ArenaPlay", shown);
        Assert.Contains("music: MainMenuMusic0, last sound: MenuScreenAppearAnimation", shown);
        shown = Player.Do("key Escape", "run 60", "key Escape", "run 60", "show");
        Assert.Contains("screen: FirstScreenParent\nguardian: FirstScreenGuardian active, focus: Main_Play_Button", shown.Replace("\r", ""));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    // back from the practice map selection shows the practice modes alone, not the play modes too
    [Fact]
    public void ClickAndGamepadBackFromPracticeMapSelectionShowOnlyThePracticeModes()
    {
        Player.ToMainMenu();
        Player.Do("click Main_Practice_Button", "run 60", "click ModeTraining_Trails_Button", "run 60");
        Assert.Equal(GameMode.TrailsPractice, GlobalData.GameMode);
        Assert.Contains("screen: ModeSelectionTrainingScreenParent\n", Player.Do("click MapSelect_Back_Button", "run 60", "show").Replace("\r", ""));
        Assert.Contains("screen: FirstScreenParent\n", Player.Do("button Pause Button", "run 60", "show").Replace("\r", ""));
    }

    // the gamepad's axes work the menu as the arrow keys do, once a push however long it is held
    [Fact]
    public void GamepadAxesMoveTheFocusAndTurnASpinnerOncePerPush()
    {
        Player.ToMainMenu();
        Assert.Contains("focus: Main_Practice_Button", Player.Do("axis Vertical -1", "run 30", "show"));
        string shown = Player.Do("axis Vertical 0", "run 1", "axis Vertical -1", "run 1", "axis Vertical 0", "key Return", "run 60", "axis Horizontal 1", "run 30", "show");
        Assert.Contains("focus: LanguageSpinner \"Deutsch\"", shown);
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void StartWithOnePlayerInPlayFlashesTheHintAndStays()
    {
        Player.ToMainMenu();
        Player.Do("button Menu Button", "run 60", "button Menu Button", "run 60", "button Menu Button", "run 60", "key A", "run 10", "key Return");
        GameObject hint = MainMenuController.Instance.playerSelector.infoText.gameObject;
        bool[] seen = Enumerable.Range(0, 20).Select(i => { Engine.Step(); return hint.activeSelf; }).ToArray();
        Assert.Contains(false, seen);
        Assert.Contains(true, seen);
        Assert.Contains("screen: PlayerSelectScreenParent", Player.Do("run 60", "show"));
    }

    [Fact]
    public void EscapeOnTheMainMenuFocusesQuitAndReturnEndsTheProgram()
    {
        Player.ToMainMenu();
        Player.Do("key Escape", "key Return");
        Assert.True(Engine.QuitRequested);
    }
}
