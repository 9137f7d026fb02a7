// The start: registers the game's scenes, starts where Unity starts (scene 0), runs frames of 1/30 s
// and reads one command a line from standard input or from the file given as the argument.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        // The level files write numbers as 1.5 and the scripts parse them in the current culture: the scripts run in
        // the invariant culture, so that LANG gives the game its language (Application.systemLanguage) and nothing else.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Scenes.Register();
        SceneManager.LoadSceneAsync(0);
        Commands.Run("run 0");
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}
