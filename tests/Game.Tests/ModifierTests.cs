using UnityEngine;
using Xunit;

public class ModifierTests
{
    // main menu, Arena play, map selection; the given keys on the Arena modifier screen, then back
    static string ToArenaMapSelection(params string[] modifierKeys)
    {
        Player.ToMainMenu();
        Player.Do("key Return", "run 60", "key Return", "run 60");
        if (modifierKeys.Length == 0)
        {
            return "";
        }
        Player.Do("key DownArrow", "key Return", "run 60");
        return Player.Do(modifierKeys) + Player.Do("key Escape", "run 60", "show");
    }

    static void BackToStandard()
    {
        MainMenuController.Instance.optionMenuSelector.ArenaDataController.reactToSelection(null, 0);
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void ChangedModifierUnderACustomPresetIsSavedAndComesBackAtTheNextStart()
    {
        PlayerPrefs.DeleteAll();
        string shown = ToArenaMapSelection("key LeftArrow", "key DownArrow", "key RightArrow");
        Assert.Contains("map shown: Classic, modifiers: Custom 5", shown);
        Assert.Contains("focus: Arena_sphereQuantity \"Standard\"", ToArenaMapSelection("key DownArrow", "show"));
        shown = ToArenaMapSelection("key LeftArrow", "key DownArrow", "show");
        Assert.Contains("focus: Arena_sphereQuantity \"Half\"", shown);
        Assert.Contains("modifiers: Custom 5\n", shown.Replace("\r", ""));
        BackToStandard();
    }

    [Fact]
    public void ACustomPresetKeepsItsChangeOverASwitchToAnotherAndBack()
    {
        PlayerPrefs.DeleteAll();
        string shown = ToArenaMapSelection("key LeftArrow", "key LeftArrow", "key LeftArrow", "key LeftArrow", "key LeftArrow", "key DownArrow", "key RightArrow",
            "key UpArrow", "key RightArrow", "key LeftArrow", "key DownArrow", "show");
        Assert.Contains("focus: Arena_sphereQuantity \"Half\"", shown);
        Assert.Contains("modifiers: Custom 1\n", shown.Replace("\r", ""));
        BackToStandard();
    }

    [Fact]
    public void ClaustrophobiaShrinksTheFieldAndFillsItWithSpheres()
    {
        string[] start = { "key Return", "run 60", "key A", "key L", "run 30", "key Return", "run 90", "key Return", "run 240" };
        PlayerPrefs.DeleteAll();
        ToArenaMapSelection();
        Player.Do(start);
        float standardZoom = GlobalData.getMapZoom();
        int standardSpheres = GlobalPrefabManager.getInkDroppletManager().GetActiveObjects().Count;
        Assert.Contains("map shown: Classic, modifiers: Claustrophobia\n", ToArenaMapSelection("key RightArrow", "key RightArrow").Replace("\r", ""));
        Player.Do(start);
        Assert.Equal(standardZoom * 0.55f, GlobalData.getMapZoom(), 3);
        Assert.True(GlobalPrefabManager.getInkDroppletManager().GetActiveObjects().Count > 3 * standardSpheres);
        Assert.Equal(0, Engine.ExceptionCount);
        BackToStandard();
    }
}
