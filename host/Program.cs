using System;
using UnityEngine;

// the start: builds the scenes, loads the first and reads typed commands until quit or end of input
public static class Program
{
    public static void Main(string[] args)
    {
        Start(args);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line, Console.Out);
        }
    }

    // --scene NAME starts another scene (StartMainMenuScene is the boot path), --demo turns demo mode on,
    // --mobile makes the platform Android, --delete-local-data wipes the saved settings and records at the start,
    // --one-switch-edition makes the one-switch manager the edition's
    // --debug-buttons shows the developer's buttons (click them by their text)
    // --quick-game makes a versus game need one point per other player
    public static void Start(params string[] args)
    {
        Engine.Reset();
        string first = "LoadingScene";
        bool demo = false;
        bool edition = false;
        bool debugButtons = false;
        bool quick = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene" && i + 1 < args.Length)
            {
                first = args[++i];
            }
            else if (args[i] == "--demo")
            {
                demo = true;
            }
            else if (args[i] == "--one-switch-edition")
            {
                edition = true;
            }
            else if (args[i] == "--mobile")
            {
                Application.platform = RuntimePlatform.Android;
            }
            else if (args[i] == "--debug-buttons")
            {
                debugButtons = true;
            }
            else if (args[i] == "--quick-game")
            {
                quick = true;
            }
        }
        Scenes.Register(demo, edition, debugButtons, quick);
        Engine.LoadScene(first);
        if (Array.IndexOf(args, "--delete-local-data") >= 0)
        {
            new GameObject("DeletePlayerPrefsOnStart").AddComponent<DeletePlayerPrefsOnStart>();
        }
    }
}
