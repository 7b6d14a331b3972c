using System;
using PlayFab;
using UnityEngine;

/// <summary>
/// The game's start: builds scene 0 and reads the player's commands, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine(GameHost.Help);
        GameHost.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string error = GameHost.Execute(line);
            if (error != null)
                Console.WriteLine(error);
        }
        ServerStandIn.SaveClock();
    }
}
