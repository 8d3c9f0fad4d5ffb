using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void Scratch()
    {
        string s = Player.ToMainMenu() + Player.Do("key Return", "run 60", "key Return", "run 60", "key Return", "run 60", "key A", "run 30", "key L", "run 30", "key Return", "run 120", "key Return", "run 260", "show");
        Console.WriteLine(s);
        var comps = (System.Collections.IList)typeof(Engine).GetField("comps", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        int cols = 0, live = 0, mono = 0;
        foreach (var c in comps) { if (c is Collider col) { cols++; if (col.enabled && col.gameObject.activeInHierarchy) live++; } if (c is MonoBehaviour) mono++; }
        Console.WriteLine("comps " + comps.Count + " colliders " + cols + " live " + live + " mono " + mono);
        var sw = Stopwatch.StartNew();
        Engine.Step(300);
        Console.WriteLine("300 frames ms " + sw.ElapsedMilliseconds);
        var ps = typeof(Physics).GetMethod("Step", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        sw.Restart();
        for (int i = 0; i < 250; i++) ps.Invoke(null, new object[] { 0.02f });
        Console.WriteLine("250 physics ms " + sw.ElapsedMilliseconds);
        foreach (var g in Engine.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<Collider>() != null).GroupBy(g => g.name).Select(g => g.Key + " " + g.Count())) Console.WriteLine(g);
    }
}
