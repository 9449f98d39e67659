using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs its first frame, then takes the player's lines on standard
/// input (see Commands) and prints a status line after each, until the input ends or the game
/// exits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Commands.Wait(Engine.FrameTime);
        Engine.Out.WriteLine(Commands.Status());
        string line;
        while (!Engine.exitRequested && (line = Console.ReadLine()) != null)
        {
            Engine.Out.WriteLine(Commands.Run(line));
        }
    }
}
