using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;

public class OptionsTests
{
    [Fact]
    public void CollisionSoundChoiceIsTheInitialSelectionAgainAfterPrefsAreReadBack()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        new GameObject("Collision").AddComponent<CollisionSoundDataController>().reactToSelection(null, 0);
        Engine.Reset();
        Assert.Equal(0, new GameObject("Collision").AddComponent<CollisionSoundDataController>().getInitialSelection());
    }

    const string toOptions = "key DownArrow";

    static string Options(params string[] keys)
    {
        Player.ToMainMenu();
        Player.Do(toOptions, toOptions, "key Return", "run 60");
        return Player.Do(keys);
    }

    [Fact]
    public void ChoicesSavedOnBackComeBackAtTheNextStart()
    {
        PlayerPrefs.DeleteAll();
        Options("key DownArrow", "key DownArrow", "key LeftArrow", "key DownArrow", "key RightArrow", "key DownArrow", "key DownArrow", "key DownArrow", "key RightArrow", "key Escape", "run 60");
        Assert.Equal(0.9f, SoundManager.GetVolumeSFX(), 3);
        GlobalData.setGuiBorderPercentage(6);
        string shown = Options("key DownArrow", "key DownArrow", "show", "key DownArrow", "show", "key DownArrow", "key DownArrow", "key DownArrow", "show");
        Assert.Contains("focus: SoundVolumeSpinner \"9\"", shown);
        Assert.Contains("focus: BorderWidthSpinner \"8\"", shown);
        Assert.Contains("focus: ScreenRotationSpinner \"On\"", shown);
        Assert.Equal(8f, GlobalData.getGuiBorderPercentageSetByUser());
        Assert.Equal(0.9f, SoundManager.GetVolumeSFX(), 3);
        Assert.Equal(180f, MainMenuController.Instance.gameplayCamera.transform.localEulerAngles.z, 1);
        Assert.Equal(0, Engine.ExceptionCount);
        PlayerPrefs.DeleteAll();
    }

    // the loading screen's button, gone once the menu is in, and the last start's title, spinner and button no longer listen for a language switch
    [Fact]
    public void LanguageSwitchTranslatesTheLabelsAndTheScreenTitleAndIsKept()
    {
        PlayerPrefs.DeleteAll();
        Assert.Contains("focus: LanguageSpinner \"Deutsch\"", Options("key RightArrow", "show"));
        Assert.DoesNotContain(Player.Listeners(typeof(LocalizationManager), "OnLocalizeEvent"), l => ReferenceEquals(((Component)l.Target).gameObject, LoadingScreenMenuController.instance.LoadingScreen_Start_Button));
        DynamicTextTranslator translator = MainMenuController.Instance.OptionsScreenParent.GetComponentInChildren<DynamicTextTranslator>();
        object[] gone = { translator, Engine.AllObjects.First(g => g.name == "LanguageSpinner").GetComponent<OptionCircler>(), MainMenuController.Instance.Main_Play_Button.GetComponent<ButtonNormal>() };
        DynamicText title = translator.text;
        Assert.Equal("Optionen", title.GetText());
        Player.Do("key LeftArrow");
        Assert.Equal("Options", title.GetText());
        Player.Do("key RightArrow");
        Assert.Contains("focus: Main_Options_Button \"Optionen\"", Player.Do("key Escape", "run 60", "show"));
        Assert.Contains("focus: Main_Play_Button \"Spielen\"", Player.ToMainMenu() + Player.Do("show"));
        Assert.DoesNotContain(Player.Listeners(typeof(LocalizationManager), "OnLocalizeEvent"), l => gone.Any(g => ReferenceEquals(g, l.Target)));
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void CollisionSoundOffSilencesWallHits()
    {
        PlayerPrefs.DeleteAll();
        Options("key UpArrow", "key UpArrow", "key UpArrow", "key LeftArrow");
        AudioManager.Instance.DroppletHitWall(null);
        Assert.NotEqual("DroppletHitWall", SoundManager.LastSound);
        Player.Do("key RightArrow");
        AudioManager.Instance.DroppletHitWall(null);
        Assert.Equal("DroppletHitWall", SoundManager.LastSound);
    }

    [Fact]
    public void DeleteLocalDataAtTheStartClearsSettingsAndRecords()
    {
        PlayerPrefs.SetInt("soundVolumeSaveKey", 3);
        PlayerPrefs.SetInt("practice_Arena_score_0_players_on_Classic", 40);
        Program.Start("--delete-local-data");
        Engine.Step();
        Assert.False(PlayerPrefs.HasKey("soundVolumeSaveKey"));
        Assert.False(PlayerPrefs.HasKey("practice_Arena_score_0_players_on_Classic"));
    }

    // with the developer's buttons shown, "Reset all local data" empties the saved settings;
    // a saved language the term table lacks gives way to English
    [Fact]
    public void ResetAllLocalDataButtonEmptiesTheSavedSettings()
    {
        PlayerPrefs.SetString("I2 Language", "Klingon");
        Program.Start("--debug-buttons");
        Assert.Contains("focus: Main_Play_Button \"Play\"", Player.Do("run 120", "key Return", "run 150", "show"));
        Assert.Contains("soundVolumeSaveKey", Player.Do("prefs"));
        Player.Do("click Reset all local data");
        Assert.Equal("", Player.Do("prefs"));
    }
}
