using System;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Starts the game: the prefs file is the first argument, else $FARM_PREFS, else farm-prefs.json in the
    /// user's home. Builds the scene, runs its first frame, prints the visible texts, then runs the commands
    /// read from standard input (see Host) until quit; the game's own quit (Application.Quit) and the end of
    /// input end it the same way.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Engine.Log = Console.WriteLine;
            Engine.PrefsPath = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("FARM_PREFS")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "farm-prefs.json");
            Console.WriteLine("prefs: " + Engine.PrefsPath);
            Scene.Build();
            var host = new Host(Console.Out);
            // At its start Unity tells the scripts once that the app runs (GameManager skips that first resume).
            Engine.Pause(false);
            Engine.Step();
            host.Execute("show");
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) host.Execute(line);
            if (!host.Ended) host.Execute("quit");
        }
    }
}
