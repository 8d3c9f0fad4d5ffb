using System;
using UnityEngine;

// the start: builds the scenes, loads the first and reads typed commands until quit or end of input
public static class Program
{
    public static void Main(string[] args)
    {
        string first = "LoadingScene";
        bool demo = false;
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
            else if (args[i] == "--mobile")
            {
                Application.platform = RuntimePlatform.Android;
            }
        }
        Scenes.Register(demo);
        Engine.LoadScene(first);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line, Console.Out);
        }
    }
}
