using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// drives the game as a user does: the host's scenes and its typed commands
static class Player
{
    public static string Start(string scene = "LoadingScene", bool demo = false)
    {
        Engine.Reset();
        EmptyThePools();
        GlobalData.GameMode = GameMode.ArenaPlay;
        Scenes.Register(demo);
        Engine.LoadScene(scene);
        return Do("run 120");
    }

    // the game's object pools are statics that outlive the engine's reset; a start begins without them, as a new run of the program does
    static void EmptyThePools()
    {
        BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
        System.Type pools = typeof(GlobalPrefabManager);
        foreach (FieldInfo f in pools.GetFields(statics).Where(f => !f.FieldType.IsValueType))
        {
            f.SetValue(null, null);
        }
        pools.GetField("currentNumberOfDropplets", statics).SetValue(null, pools.GetField("initialNumberOfInkDropplets", statics).GetValue(null));
        pools.GetField("currentNumberOfBlasts", statics).SetValue(null, pools.GetField("initialNumberOfBlasts", statics).GetValue(null));
    }

    // who listens to an event of the game's: a static one, or one of the given object
    public static System.Delegate[] Listeners(System.Type type, string name, object owner = null)
    {
        BindingFlags where = BindingFlags.NonPublic | (owner == null ? BindingFlags.Static : BindingFlags.Instance);
        return ((System.Delegate)type.GetField(name, where).GetValue(owner)).GetInvocationList();
    }

    public static string ToMainMenu()
    {
        return Start() + Do("key Return", "run 150");
    }

    // from the main menu through the mode (so many steps down from Arena) and the map (the given keys there) to player select
    public static void ToPlayerSelect(int modeSteps = 0, params string[] onMapSelection)
    {
        Do("key Return", "run 60");
        for (int i = 0; i < modeSteps; i++)
        {
            Do("key DownArrow");
        }
        Do("key Return", "run 60");
        Do(onMapSelection);
        Do("key Return", "run 60");
    }

    // the players join with their keys, start, and the description screen starts the game
    public static void StartGame(int modeSteps, params string[] keys)
    {
        ToMainMenu();
        ToPlayerSelect(modeSteps);
        Do(keys.SelectMany(k => new[] { "key " + k, "run 10" }).ToArray());
        Do("key Return", "run 120", "key Return");
    }

    // runs so many frames at a time until show prints the text (or, when gone, no longer prints it), at most the given frames;
    // returns what show printed last
    public static string Until(string text, int frames = 4000, int step = 10, bool gone = false)
    {
        string shown = Do("show");
        for (int i = 0; i < frames && shown.Contains(text) == gone; i += step)
        {
            shown = Do("run " + step, "show");
        }
        return shown;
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
