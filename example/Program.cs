using System;
using System.IO;

// The start: loads scene 0 (or the scene named on the command line) and runs each line on standard input as a
// player's action. Files (PlayerPrefs, the PlayFab stand-in's store) go in the folder after --save, by default
// ./save under the working directory.
public static class Program
{
    public static void Main(string[] args)
    {
        string saveFolder = Path.Combine(Directory.GetCurrentDirectory(), "save");
        string startScene = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length)
            {
                saveFolder = args[++i];
            }
            else
            {
                startScene = args[i];
            }
        }
        Host.Start(saveFolder, startScene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            try
            {
                Host.Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
        }
    }
}
