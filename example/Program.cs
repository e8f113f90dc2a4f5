using System;

/// <summary>
/// dotnet run --project example [DATA_FOLDER]: starts the game and reads one command a line.
/// </summary>
public static class Program
{
    public static void Main (string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Game.DefaultDataPath;
        Console.WriteLine ("data: " + dataPath);
        Console.Write (Game.Boot (dataPath));
        string line;
        while (!Game.Quit && (line = Console.ReadLine ()) != null)
            Console.Write (Game.Execute (line));
    }
}
