using System.IO;
using System.Reflection;
using UnityEngine;

// drives the game as a user does: the host's scenes and its typed commands
static class Player
{
    public static string Start(string scene = "LoadingScene", bool demo = false)
    {
        Engine.Reset();
        GlobalData.GameMode = GameMode.ArenaPlay;
        // the pools of the last start hold its destroyed objects; a fresh start has none
        foreach (string pool in new[] { "inkDroppletManager", "blastManager", "playerAvatarManager", "evilPlayerAvatarManager" })
        {
            typeof(GlobalPrefabManager).GetField(pool, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        Scenes.Register(demo);
        Engine.LoadScene(scene);
        return Do("run 120");
    }

    public static string ToMainMenu()
    {
        return Start() + Do("key Return", "run 150");
    }

    public static string Do(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Commands.Run(line, output);
        }
        return output.ToString();
    }
}
