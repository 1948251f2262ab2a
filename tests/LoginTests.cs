/*
 * Drives the connection scene as a player would. Each test starts the game, sometimes changes the
 * PlayFab or Photon services first, types into and clicks the scene's panels through Do, and then
 * checks the active panel, the info message, the loaded scene and the accounts the server stores.
 * Control, Panel and Info are read again on every access because the connection scene can unload
 * and load again within one test.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Server = StandIn.PlayFabServer;

// J1-J7, J39: the start, login, registration, guest play, version gate, lost connection, editor buttons.
public class LoginTests : GameTest
{
    const string Connection = "click ConnectionSceneControl.";

    /// <summary>
    /// Null while the connection scene is not loaded, so tests wait on Control != null after
    /// returning to it.
    /// </summary>
    static ConnectionSceneControl Control => (ConnectionSceneControl)Host.Find(typeof(ConnectionSceneControl));

    /// <summary>
    /// The index of the first active panel, cast to Panels, so the enum's order must follow the
    /// panels list; with no panel active the index is -1.
    /// </summary>
    static ConnectionSceneControl.Panels Panel =>
        (ConnectionSceneControl.Panels)Control.panels.FindIndex(p => p.activeSelf);

    /// <summary>
    /// Null when no message box is up, so a null from Register or Login means that nothing was
    /// refused at that moment.
    /// </summary>
    static string Info => Control.infoMessageBoxPanel.activeSelf ? Control.infoMessage.text : null;

    /// <summary>
    /// The main menu counts as reached only once a MainPage exists, not merely when the scene name
    /// changes.
    /// </summary>
    static bool InMenu() => InScene(RougeGameManager.GameScenes.MainMenu) && Host.Find(typeof(MainPage)) != null;

    /// <summary>
    /// The given lines run right after Start and before the connection scene is reached, so
    /// settings such as title data or offline mode are already in place; the game then runs two
    /// frames before the test clicks anything.
    /// </summary>
    void ToConnection(params string[] lines)
    {
        Start();
        Do(lines);
        Assert.True(Until(() => InScene(RougeGameManager.GameScenes.ConnectionScene) && Control != null));
        StandIn.Engine.RunFrames(2);
    }

    /// <summary>
    /// confirm defaults to the password; the message is read straight after the clicks, without
    /// waiting.
    /// </summary>
    string Register(string user, string password, string confirm = null)
    {
        Do(Connection + "ShowPanel 2", "type ConnectionSceneControl.registerUsernameField " + user,
            "type ConnectionSceneControl.registerPasswordField " + password,
            "type ConnectionSceneControl.registerConfirmPasswordField " + (confirm ?? password),
            Connection + "RegisterNewUser");
        return Info;
    }

    string Login(string user, string password)
    {
        Do(Connection + "ShowPanel 1", "type ConnectionSceneControl.loginUsernameField " + user,
            "type ConnectionSceneControl.loginPasswordField " + password, Connection + "ConnectWithUsername");
        return Info;
    }

    [Fact]
    public void J1_SplashOpensTutorialFirstThenConnection()
    {
        List<string> seen = new List<string>();
        Start();
        // The condition runs at each step, so seen records the scene once per polled frame, and
        // Distinct gives the order in which the scenes were visited.
        Assert.True(Until(() => { seen.Add(StandIn.Engine.LoadedSceneName); return InScene(RougeGameManager.GameScenes.ConnectionScene); }));
        Assert.Equal(new[] { "GameLoad", "TutorialScene", "ConnectionScene" }, seen.Distinct());
        // The number of frames spent in GameLoad, multiplied by the frame time, must give a splash
        // of about 1.5 s.
        Assert.InRange(seen.Count(s => s == "GameLoad") * StandIn.Engine.FrameTime, 1.4f, 1.6f);
        // The restart keeps the save folder, so what the first run stored makes the second run
        // skip the tutorial.
        Restart();
        seen.Clear();
        Assert.True(Until(() => { seen.Add(StandIn.Engine.LoadedSceneName); return InScene(RougeGameManager.GameScenes.ConnectionScene); }));
        Assert.DoesNotContain("TutorialScene", seen);
    }

    [Fact]
    public void J2_LoginLoadsTheAccountAndIsRemembered()
    {
        ToConnection();
        string id = Server.CreateAccount("bobby", "secret2");
        // A three-letter name is refused on its own, and with a two-letter password both fields
        // are named; only the well-formed wrong pair gets the server's refusal.
        Assert.Equal("Username : is too short", Login("bob", "secret2"));
        Assert.Equal("Username and password : is too short", Login("bob", "pw"));
        Assert.Equal("Invalid username or password", Login("bobby", "wrong12"));
        Assert.Equal(ConnectionSceneControl.Panels.LoginPanel, Panel);
        // Gold and XP are set on the server before login, so the header proves they were loaded:
        // 1000 XP shows as level 2.
        Server.SetBalance(id, "GO", 77);
        Server.SetStatistic(id, "XP", 1000);
        Login("bobby", "secret2");
        Assert.True(Until(InMenu));
        string header = Do("show MainPage");
        Assert.Contains("usernameText = bobby", header);
        Assert.Contains("userLevelText = 2", header);
        Assert.Contains("goldAmountText = 77", header);
        // The remembered user holds the name but not the password.
        Assert.Contains("\"username\":\"bobby\"", PlayerPrefs.GetString("PlayerPrefsUser"));
        Assert.DoesNotContain("secret2", PlayerPrefs.GetString("PlayerPrefsUser"));
        Assert.Equal(id, PhotonNetwork.player.UserId);
        Assert.True(PhotonNetworkManager.GetInstance().isConnected);
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void J3_RegisterGoesThroughEveryLoginState()
    {
        ToConnection();
        List<string> texts = new List<string>();
        // Records the status text at each connection state change and skips a repeat of the last
        // one, so texts ends up as the sequence of distinct stages shown.
        NetworkConnector.GetInstance().onConnectionStateChange += s =>
        {
            if (texts.LastOrDefault() != Control.messageText.text)
            {
                texts.Add(Control.messageText.text);
            }
        };
        Register("alice", "secret1");
        bool loader = false;
        // loader latches with |= because the SceneLoader scene is only passed through and is gone
        // by the time the menu is found.
        Assert.True(Until(() => (loader |= InScene(RougeGameManager.GameScenes.SceneLoader)) && InMenu()));
        Assert.Equal(new[] { "Initializing...", "Validating Server...", "Getting data...", "Connecting to Lobby...",
            "Loading User Profile", "Connected" }, texts);
        Assert.NotNull(Server.GetAccount("alice"));
        Assert.Equal(1000, (int)UserManager.GetInstance().Cash);
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void RegistrationRefusals()
    {
        ToConnection();
        Server.CreateAccount("alice", "secret1");
        // Each refusal names only the fields that fail: the short name, the short password, or
        // both.
        Assert.Equal("Username is too short", Register("ali", "secret1"));
        Assert.Equal("password is too short", Register("alice2", "short"));
        Assert.Equal("Username or password is too short", Register("al", "pw"));
        Assert.Equal("Password does not match", Register("alice2", "secret1", "secret2"));
        // A mismatched confirmation creates no account.
        Assert.Null(Server.GetAccount("alice2"));
        Assert.Equal("Username not available", Register("alice", "secret9"));
        Do("wait 1");
        Assert.False(InScene(RougeGameManager.GameScenes.MainMenu));
    }

    [Fact]
    public void J4_GuestPlaysAsPlayerNNNNAndIsRefusedSavesAndCrates()
    {
        ToConnection();
        Do(Connection + "PlayAsGuest");
        Assert.True(Until(InMenu));
        Assert.Matches(@"usernameText = player_\d{4}\n", Do("show MainPage"));
        Assert.False(PlayerPrefs.HasKey("PlayerPrefsUser"));
        // As a guest, saving and opening a crate write nothing into the guest's PlayFab data; the
        // crate and the cash purchase are refused with messages instead.
        Do("click RougeGameManager.Save Character Immediate", "click MainPage.OpenMatchCrate 0");
        Assert.Empty(Server.GetAccountById(NetworkConnector.PlayFabId).Data);
        Assert.Contains("messageText = Cannot open MatchCrate on guest account", Do("show MainMenuPageManager"));
        Do("click MainMenuPageManager.OpenPage IAP_Page", "click IAPPage.BuyCash 1");
        Assert.Contains("messageText = Cannot buy cash on a guest account", Do("show MainMenuPageManager"));
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void J5_NewStartLogsInWithRememberedCredentials()
    {
        ToConnection();
        // With nothing remembered, Connect opens the login panel instead of logging in.
        Do(Connection + "Connect");
        Assert.Equal(ConnectionSceneControl.Panels.LoginPanel, Panel);
        StartLoggedIn();
        // After one logged-in run, a restart on the same folder logs in with Connect alone.
        Restart();
        Assert.True(Until(() => Control != null));
        Do("wait 0.1", Connection + "Connect");
        Assert.True(Until(InMenu));
        Assert.Contains("usernameText = alice", Do("show MainPage"));
    }

    [Fact]
    public void J6_VersionGate()
    {
        RougeGameManager game = null;
        // Each served version list is paired with the panel it must produce; in both cases
        // initialization stops at Validate and no login follows.
        foreach (var (versions, panel) in new[] { ("\"Alpha_V0\"", ConnectionSceneControl.Panels.InvalidPanel),
            ("\"Alpha_V1\",\"CLOSED\"", ConnectionSceneControl.Panels.ClosedBeta) })
        {
            ToConnection("click StandIn.PlayFabServer.SetTitleData GameVersions {\"correctGameVersions\":[" + versions + "]}");
            Do(Connection + "PlayAsGuest", "wait 2");
            Assert.Equal(panel, Panel);
            Assert.Equal(NetworkConnector.ConnectorInitializationState.Validate, NetworkConnector.GetInstance().currentInitializationState);
            game = RougeGameManager.GetInstance();
        }
        GameTitleData data = new GameTitleData();
        Assert.Equal(1, game.LoadGameTitleData(data, new List<string> { "CLOSED", "Alpha_V1" }));
    }

    [Fact]
    public void J7_LostConnectionAfterLoginShowsRetryAndRetryLogsIn()
    {
        StartLoggedIn();
        // Going offline and then selecting a character sends the game back to the connection
        // scene, on the retry panel.
        Do("click MainMenuPageManager.OpenPage CharacterPage", "type StandIn.PlayFabServer.Offline true",
            "click CharacterSelectionPage.Select");
        Assert.True(Until(() => Control != null));
        StandIn.Engine.RunFrames(2);
        Assert.Equal(ConnectionSceneControl.Panels.RetryPanel, Panel);
        // Retrying while still offline leaves the retry panel up; a retry after coming back online
        // logs in.
        Do(Connection + "RetryConnection", "wait 1");
        Assert.Equal(ConnectionSceneControl.Panels.RetryPanel, Panel);
        Do("type StandIn.PlayFabServer.Offline false", Connection + "RetryConnection");
        Assert.True(Until(InMenu));
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void APhotonDropInTheMenuShowsRetryAndReconnectReturns()
    {
        ToConnection();
        Do(Connection + "PlayAsGuest");
        Assert.True(Until(InMenu));
        Do("type StandIn.PhotonCloud.Offline true");
        Assert.True(Until(() => Control != null));
        StandIn.Engine.RunFrames(2);
        Assert.Equal(ConnectionSceneControl.Panels.RetryPanel, Panel);
        Do("type StandIn.PhotonCloud.Offline false", Connection + "Reconnect");
        Assert.True(Until(InMenu));
        Assert.True(PhotonNetwork.connected);
    }

    [Fact]
    public void RetryAfterRegisteringOffline()
    {
        // Registering while PlayFab is offline lands on the retry panel, and the retry then
        // completes the registration.
        ToConnection("type StandIn.PlayFabServer.Offline true");
        Register("alice", "secret1");
        Assert.Equal(ConnectionSceneControl.Panels.RetryPanel, Panel);
        Do("type StandIn.PlayFabServer.Offline false", Connection + "RetryConnection");
        Assert.True(Until(InMenu));
        Assert.NotNull(Server.GetAccount("alice"));
    }

    [Fact]
    public void J39_EditorButtonsPrintTheServedTitleData()
    {
        StartLoggedIn();
        // Product data is first loaded from the served IAPData, so generateTitleData has those
        // values to print.
        IAPManager.GetInstance().productData = JsonUtility.FromJson<IAPManager.ProductData>(Server.GetTitleData("IAPData"));
        foreach (var (button, keys) in new[] { ("RougeGameManager.CreatePartTitleData", "RogueGameSettings GameVersions"),
            ("IAPManager.generateTitleData", "IAPData") })
        {
            int from = Output.Length;
            Do("click " + button);
            // The printed JSON lines are those starting with a brace; they must come in the order
            // of the space-separated keys, one line per key.
            string[] printed = Output.Substring(from).Split('\n').Where(l => l.StartsWith("{")).ToArray();
            string[] served = keys.Split(' ');
            Assert.Equal(served.Length, printed.Length);
            for (int i = 0; i < served.Length; i++)
            {
                Assert.True(Holds(JToken.Parse(printed[i]), JToken.Parse(Server.GetTitleData(served[i]))), button + ": " + printed[i]);
            }
        }
    }

    // Every value served is printed, in the same place (the printed form may hold more, e.g. an object reference).
    static bool Holds(JToken printed, JToken served)
    {
        // For an object, every served property must exist in printed and hold recursively; extra
        // printed properties pass.
        if (served is JObject o)
        {
            return printed is JObject p && o.Properties().All(x => p[x.Name] != null && Holds(p[x.Name], x.Value));
        }
        if (served is JArray a)
        {
            // Arrays must have equal length and hold element by element.
            return printed is JArray p && p.Count == a.Count && a.Select((x, i) => Holds(p[i], x)).All(b => b);
        }
        // Leaves match by deep equality or, when printed is a number, by value: for a printed 2.0
        // and a served 2, DeepEquals fails on the types, but the numeric branch compares 2.0 with
        // 2.0.
        return JToken.DeepEquals(printed, served) || (printed.Type == JTokenType.Float || printed.Type == JTokenType.Integer)
            && (double)printed == (double)served;
    }
}
