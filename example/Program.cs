using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It loads the named scene (Splash when none is named, as the
/// built program starts) and reads a user's input, one command a line, from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Engine.Scenes = Scenes.All;
        Engine.RealTime = true;
        Engine.LoadScene(args.Length > 0 ? args[0] : "Splash");

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line, Console.Out);
        }
    }
}
