using System;
using Host;

/// <summary>
/// The start: `dotnet run --project host [-- --data <dir>] [--scene <name>]`. Starts the game at its first scene (or the
/// scene of that name), then reads input lines (see `help`) from standard input until it ends or the game quits, printing
/// the screen after each line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        int scene = Array.IndexOf(args, "--scene");
        Game.RecordOptions = Array.IndexOf(args, "--record") >= 0;
        Game.Start(data >= 0 && data + 1 < args.Length ? args[data + 1] : null, scene >= 0 && scene + 1 < args.Length ? args[scene + 1] : null);
        Console.WriteLine(Game.Screen());
        string line;
        while (!Game.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Game.Send(line));
        }
        return 0;
    }
}
