// The start command: the save folder is the first argument, else GAME_SAVE_PATH, else ./save.
// Commands are read one a line from standard input; see the README.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SAVE_PATH") ?? "save";
        Game.Start(dataPath);
        Console.WriteLine("scene 0");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Game.Execute(line));
        }
        Console.WriteLine(Game.Execute("quit"));
    }
}
