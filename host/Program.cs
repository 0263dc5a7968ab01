using System;

// Starts the game: lays out what the editor would hold, then plays typed commands from standard input.
public static class Program
{
    public static void Main()
    {
        Game.Setup();
        Game.Run(Console.In, Console.Out);
    }
}
