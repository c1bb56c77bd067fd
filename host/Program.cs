using System;
using UnityEngine.StandIn;

/// <summary>
/// Starts the game as Unity starts the Main scene, then reads commands from standard input.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Engine.Reset();
        MainScene.Load();
        Engine.Run(Commands.SettleTime);
        Commands commands = new Commands(Console.Out);
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (!commands.Run(line))
            {
                break;
            }
        }
        return 0;
    }
}
