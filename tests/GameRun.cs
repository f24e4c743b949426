using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// Plays the game as the host does, in an assembly context of its own so that every run starts
/// with the engine, the SDK and the game's statics fresh, and returns what it printed.
/// </summary>
public class GameRun
{
    private class IsolatedContext : AssemblyLoadContext
    {
        public IsolatedContext() : base(isCollectible: true)
        {
        }

        protected override Assembly Load(AssemblyName assemblyName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, assemblyName.Name + ".dll");
            bool isGameAssembly = assemblyName.Name == "Host" || assemblyName.Name == "Game" || assemblyName.Name == "Stubs";
            return isGameAssembly ? LoadFromAssemblyPath(path) : null;
        }
    }

    public const string START_LEVEL = "close\nclick TitleScreen OnPlayClicked\nclose\n";
    /// <summary>
    /// The first level is won with a tap at each of its two prompts.
    /// </summary>
    public const string WIN_FIRST_LEVEL = "frames 200\ntap\nframes 200\ntap\nframes 400\n";

    private static readonly object smConsoleLock = new object();

    public string PrefsFolder { get; } = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Runs one start of the game on the commands. beforeStart gets the run's Stubs assembly, and
    /// a "test" line calls atTestLine with the run's Game assembly.
    /// </summary>
    public string Play(string commands, Action<Assembly> beforeStart = null, Action<Assembly> atTestLine = null)
    {
        var context = new IsolatedContext();
        lock (smConsoleLock)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                if (beforeStart != null)
                {
                    beforeStart(context.LoadFromAssemblyName(new AssemblyName("Stubs")));
                }

                Type hostType = context.LoadFromAssemblyName(new AssemblyName("Host")).GetType("GameHost");
                object host = Activator.CreateInstance(hostType, PrefsFolder);
                PropertyInfo isQuitRequestedProperty = context.LoadFromAssemblyName(new AssemblyName("Stubs"))
                    .GetType("UnityEngine.EngineLoop").GetProperty("IsQuitRequested");
                foreach (string line in commands.Split('\n'))
                {
                    if ((bool)isQuitRequestedProperty.GetValue(null))
                    {
                        break;
                    }

                    if (line == "test")
                    {
                        atTestLine(context.LoadFromAssemblyName(new AssemblyName("Game")));
                    }
                    else
                    {
                        hostType.GetMethod("Execute").Invoke(host, new object[] { line });
                    }
                }
            }
            finally
            {
                Console.SetOut(console);
                context.Unload();
            }

            // The engine catches what a game callback throws and prints it; no run may throw.
            Xunit.Assert.DoesNotContain("[Error]", output.ToString());
            return output.ToString();
        }
    }

    /// <summary>
    /// Starts from saved PlayerPrefs ints, e.g. "\"currentLevel\":1".
    /// </summary>
    public GameRun WithPrefs(string ints)
    {
        Directory.CreateDirectory(PrefsFolder);
        File.WriteAllText(Path.Combine(PrefsFolder, "playerprefs.json"), "{\"ints\":{" + ints + "}}");
        return this;
    }

    public string ReadPrefs()
    {
        return File.ReadAllText(Path.Combine(PrefsFolder, "playerprefs.json"));
    }

    public static void MarkItemOwned(Assembly stubs, string itemId)
    {
        stubs.GetType("TabTale.Plugins.PSDK.PsdkStandIn").GetMethod("MarkItemOwned").Invoke(null, new object[] { itemId });
    }
}
