// Starts the game as Unity would and reads the player's commands from standard input.
// An optional argument is the game server's URL, or a path on the server stand-in (tutorial/); without it the stand-in is started.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "slots-game-data");
        Directory.CreateDirectory(dataPath);
        GameStart.Setup(dataPath, args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Console.Out.Write(GameStart.Command(line));
        }
    }
}
