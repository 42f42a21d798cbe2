using System;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: the main menu scene, then frames, with the commands read from
/// standard input (see Commands). The menu gets 1.5 s to start (a saved user's settings take a
/// second), one frame runs after each command, and at the end of the input the behaviours get
/// OnApplicationQuit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Install();
        Host.LoadScene(1);
        Host.Run(1.5f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(Commands.Execute(line));
            Host.Step();
        }

        Host.Quit();
    }
}
