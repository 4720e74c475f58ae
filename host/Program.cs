using System;

/// <summary>The start: builds each scene in code, runs frames and feeds the user's typed input.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("Hell Architect host: nothing to start yet.");
        return 0;
    }
}
