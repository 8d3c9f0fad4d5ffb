using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void Scratch()
    {
        string s = Player.ToMainMenu() + Player.Do("key Return", "run 60", "key Return", "run 60", "key Return", "run 60", "key A", "run 30", "key L", "run 30", "show");
        var p = MainMenuController.Instance.playerSelector;
        var rows = (System.Collections.IList)typeof(PlayerSelectScreen).GetField("rows", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(p);
        Console.WriteLine(s + "\nROWS " + rows.Count + " accepting " + typeof(PlayerSelectScreen).GetField("acceptingChanges", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(p));
    }
}
