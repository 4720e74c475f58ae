using System;
using Host;

/// <summary>
/// The start: `dotnet run --project host [-- --data <dir>] [--scene <name>] [--record] [--steam-test]`. Starts the game
/// at its first scene (or the scene of that name), then reads input lines (see `help`) from standard input until it ends
/// or the game quits, printing the screen after each line; the input's end quits the game as `quit` does.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        int scene = Array.IndexOf(args, "--scene");
        Game.RecordOptions = Array.IndexOf(args, "--record") >= 0;
        Game.SteamTestKeys = Array.IndexOf(args, "--steam-test") >= 0;
        Game.Start(data >= 0 && data + 1 < args.Length ? args[data + 1] : null, scene >= 0 && scene + 1 < args.Length ? args[scene + 1] : null);
        Console.WriteLine(Game.Screen());
        string line;
        while (!Game.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Game.Send(line));
        }
        if (!Game.Quit)
            Console.WriteLine(Game.Send("quit"));
        return 0;
    }
}
