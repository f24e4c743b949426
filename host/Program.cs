using System;
using System.IO;

/// <summary>
/// The start: builds the game's scene and plays it from the commands on standard input. PlayerPrefs
/// live in the folder GAME_PREFS_DIR names, by default a folder in the user's local data.
/// </summary>
public static class Program
{
    private const string PREFS_FOLDER_VARIABLE = "GAME_PREFS_DIR";

    public static int Main(string[] args)
    {
        string prefsFolder = Environment.GetEnvironmentVariable(PREFS_FOLDER_VARIABLE);
        if (string.IsNullOrEmpty(prefsFolder))
        {
            prefsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                       "circle-runner");
        }

        GameHost.Run(Console.In, prefsFolder);
        return 0;
    }
}
