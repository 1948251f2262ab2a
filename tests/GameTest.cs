using System;
using System.IO;
using UnityEngine;

// Starts the game as the example does, in a save folder of its own, and drives it by the player's lines.
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
    }

    // Everything the game printed so far.
    protected string Output => output.ToString();

    protected void Start(string scene = null)
    {
        Host.Start(SaveFolder, scene);
    }

    protected string Do(params string[] lines)
    {
        string shown = "";
        foreach (string line in lines)
        {
            shown += Host.Execute(line);
        }
        return shown;
    }

    protected static bool Until(Func<bool> condition, float seconds = 30f)
    {
        return StandIn.Engine.RunUntil(condition, seconds);
    }

    protected static bool InScene(RougeGameManager.GameScenes scene)
    {
        return StandIn.Engine.LoadedSceneName == scene.ToString();
    }

    // A new start that registers the account (or logs in with it when it exists) and waits for the main menu.
    protected void StartLoggedIn(string user = "alice", string password = "secret1")
    {
        Start();
        Until(() => InScene(RougeGameManager.GameScenes.ConnectionScene));
        StandIn.Engine.RunFrames(2);
        Do("click ConnectionSceneControl.ShowPanel 2",
            "type ConnectionSceneControl.registerUsernameField " + user,
            "type ConnectionSceneControl.registerPasswordField " + password,
            "type ConnectionSceneControl.registerConfirmPasswordField " + password,
            "click ConnectionSceneControl.RegisterNewUser");
        Until(() => InScene(RougeGameManager.GameScenes.MainMenu) && Host.Find(typeof(MainPage)) != null);
    }

    // A later start of the same game: the saved credentials and the PlayFab store stay in the save folder.
    protected void Restart()
    {
        Host.Start(SaveFolder);
    }

    public virtual void Dispose()
    {
        StandIn.Engine.Reset();
        Console.SetOut(console);
        try
        {
            Directory.Delete(SaveFolder, true);
        }
        catch (IOException)
        {
        }
    }
}
