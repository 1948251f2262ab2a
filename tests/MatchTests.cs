/*
 * Plays matches in each game mode with alice as the local player, while other players are
 * simulated through PhotonCloud. Those players join with Props as custom properties, send RPCs to
 * the match manager's view or their own player's view, and are spawned with InstantiateFor.
 * PickMode logs in and enters a room, Join brings a remote player into the started match, Spawn
 * gives it a NetworkPlayer, and Kill replays the RPCs its client sends when alice kills it, so
 * most tests call them in that order. Checks read the match state, the room and player properties,
 * the RPCs the game sent and the text the pages show.
 */
using System.Linq;
using ExitGames.Client.Photon;
using StandIn;
using Unbounded;
using UnityEngine;
using Xunit;
using Scene = RougeGameManager.GameScenes;
using State = MatchNetworkManager.MatchState;

public class MatchTests : GameTest
{
    /// <summary>
    /// Match, Me and Room are read afresh each time, since the match objects only exist once a room
    /// is entered.
    /// </summary>
    static MatchNetworkManager Match => MatchNetworkManager.GetInstance();
    static NetworkPlayer Me => Match.GetNetworkPlayer();
    static Hashtable Room => PhotonNetwork.room.CustomProperties;
    /// <summary>
    /// The positions where the local player may spawn; a spawn anywhere else fails the test.
    /// </summary>
    static Vector3[] SpawnPoints = { Vector3.zero, new Vector3(30, 0, 0), new Vector3(60, 0, 0) };

    /// <summary>
    /// Kills, Deaths and Team are stored as bytes and Score as an int, the types the tests later
    /// unbox them as.
    /// </summary>
    static Hashtable Props() => new Hashtable { { "Kills", (byte)0 }, { "Deaths", (byte)0 }, { "Score", 0 }, { "Team", (byte)0 },
        { "CharacterID", "Bravo_1" }, { "PrimaryWeapon", "ACR" }, { "SecondaryWeapon", "Makarych" } };

    /// <summary>
    /// The property is boxed as a byte, so it is unboxed as a byte before the cast to Team.
    /// </summary>
    static Team TeamOf(PhotonPlayer player) => (Team)(byte)player.CustomProperties["Team"];

    /// <summary>
    /// With to left null, an RPC of that method sent to anyone counts.
    /// </summary>
    static bool Sent(string method, PhotonPlayer to = null) => PhotonCloud.SentRpcs.Any(r => r.Method == method && (to == null || r.TargetPlayer == to));

    // Logged in, the player picks the mode on the battle page (a mode other than the first is picked twice).
    void PickMode(int mode, State waitFor = State.WaitingForPlayers, System.Action beforePick = null)
    {
        StartLoggedIn();
        beforePick?.Invoke();
        Do("click MainMenuPageManager.OpenPage BattlePage", "click ChoiceSelector.Select " + mode);
        if (mode != 0)
        {
            Do("click ChoiceSelector.Select " + mode);
        }
        // Joining a room that is already playing passes State.Waiting instead of
        // WaitingForPlayers.
        Assert.True(Until(() => Match != null && Match.matchState == waitFor));
    }

    // Another player joins, tells the master it is ready and asks for a team; with two ready the match starts.
    PhotonPlayer Join(string name)
    {
        PhotonPlayer other = PhotonCloud.AddRemotePlayer(name, null, Props());
        PhotonCloud.SendRpcFrom(other, Match.myView, "RegisterPlayer", other.ID);
        Assert.True(Until(() => Match.matchState == State.InGame && Me != null));
        PhotonCloud.SendRpcFrom(other, Match.myView, "TeamRequest", other.ID);
        // Two frames let the master answer the team request before the caller reads the team.
        Engine.RunFrames(2);
        return other;
    }

    static NetworkPlayer Spawn(PhotonPlayer other)
    {
        return PhotonCloud.InstantiateFor(other, "Player", new Vector3(0, 0, 40), Quaternion.identity).GetComponent<NetworkPlayer>();
    }

    // The victim's client reports to the master that we killed it, and confirms the kill to us.
    static void Kill(NetworkPlayer victim, int times)
    {
        for (int i = 0; i < times; i++)
        {
            // The killer id is the local player's, so each pass credits alice with one kill.
            PhotonCloud.SendRpcFrom(victim.owner, victim.myPhotonView, "RegisterKillOnMaster", PhotonNetwork.player.ID, victim.owner.ID, false);
            PhotonCloud.SendRpcFrom(victim.owner, victim.myPhotonView, "ConfirmKill", victim.owner.ID, false);
            // Two frames let the master apply the kill before the next pass or the caller's check.
            Engine.RunFrames(2);
        }
    }

    [Fact]
    public void PickingAModeCreatesARoomOfThatModeAndLoadsItsMap()
    {
        PickMode(0);
        // Mode 0 is stored as a byte GameMode, and the loaded scene is the one that LevelID names.
        Assert.Equal((byte)0, Room["GameMode"]);
        Assert.StartsWith("alice's Game", PhotonNetwork.room.Name);
        Assert.True(InScene((Scene)(byte)Room["LevelID"]));
        // Alone in the room, the waiting page asks for a second player.
        Assert.Contains("messageText: Need 2 players to start match", Do("show Waiting_GamePage"));
    }

    [Fact]
    public void MatchmakingWithNoPageListeningStillFindsAMatch()
    {
        StartLoggedIn();
        // JoinMatch called directly, with no battle page open, still creates a room of mode 1.
        PhotonNetworkManager.GetInstance().JoinMatch(1);
        Assert.True(Until(() => Match != null && Match.matchState == State.WaitingForPlayers));
        Assert.Equal((byte)1, Room["GameMode"]);
    }

    [Fact]
    public void ChangingTheRegionReconnectsThereAndReloadsTheRoomList()
    {
        StartLoggedIn();
        PhotonCloud.CreateRemoteRoom("carol's Game", new Hashtable { { "GameMode", (byte)1 } }, 10, "carol");
        // Dropdown value 1 switches the region; the page says so at once, and the client then
        // rejoins the lobby in the us region.
        Do("click MainMenuPageManager.OpenPage BattlePage", "click Dropdown.set_value 1");
        Assert.Equal("Changing server to: USA", PageManager.GetInstance().messageText.text);
        Assert.True(Until(() => PhotonNetwork.connectionStateDetailed == ClientState.JoinedLobby && PhotonNetwork.CloudRegion == CloudRegionCode.us));
        Do("click BattlePage.OpenPanels 1", "wait 1");
        Assert.False(PageManager.GetInstance().messageBoxGO.activeSelf);
        // carol's room is listed with 1 of its 10 places filled.
        Assert.Contains("carol's Game  1/10", Do("show RoomListAdapter"));
    }

    [Fact]
    public void TheMatchStartsWhenEnoughPlayersAreReadyAndSpawnsThePlayer()
    {
        PickMode(0);
        GameObject headerObject = ((MatchHeader)Host.Find(typeof(MatchHeader))).gameObject;
        headerObject.SetActive(false);
        headerObject.SetActive(true);
        PhotonPlayer bob = PhotonCloud.AddRemotePlayer("bob", null, Props());
        PhotonCloud.SendRpcFrom(bob, Match.myView, "RegisterPlayer", bob.ID);
        // Once bob is registered, the master first tells him to wait for the match, then starts
        // it.
        Assert.True(Sent("WaitForMatch", bob));

        // a player joining as the match starts gets the match; its player registers and goes when it leaves
        Assert.True(Until(() => Sent("Start_Or_Join_Game")));
        PhotonPlayer carol = PhotonCloud.AddRemotePlayer("carol", null, Props());
        PhotonCloud.SendRpcFrom(carol, Match.myView, "RegisterPlayer", carol.ID);
        // GameStart is kept in the room as a double and sent to a late joiner as an int, so carol
        // gets the same start truncated to a whole number.
        Assert.Equal((int)(double)Room["GameStart"], PhotonCloud.SentRpcs.Last(r => r.Method == "Start_Or_Join_Game" && r.TargetPlayer == carol).Args[0]);
        Assert.True(Until(() => Me != null));
        Assert.Equal(State.InGame, Match.matchState);
        Assert.Contains(Me.myTransform.position, SpawnPoints);
        string header = Do("wait 2", "show MatchHeader");
        // Two seconds in, the header shows the free-for-all goal of 1500 and 04 in the minute
        // field.
        Assert.Contains("goalText = 1500", header);
        Assert.Contains("minuteText = 04", header);
        NetworkPlayer carols = Spawn(carol);
        Engine.RunFrames(2);
        // The spawned object is registered under carol's id; once she leaves, both the record and
        // the object are gone, and Unity's destroyed object tests false.
        Assert.Same(carols, Match.GetNetworkPlayer(carol.ID));
        PhotonCloud.RemoveRemotePlayer(carol);
        Engine.RunFrames(3);
        Assert.Null(Match.GetNetworkPlayer(carol.ID));
        Assert.False(carols);
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void AJoiningClientFollowsTheMasterAndTakesOverWhenItLeaves()
    {
        // Before the pick, carol creates a remote room of mode 1 that is already in game, so
        // picking the mode joins her room with carol as master.
        PickMode(1, State.Waiting, () => PhotonCloud.CreateRemoteRoom("carol's Game", new Hashtable { { "GameMode", (byte)1 }, { "LevelName", "SnowMap" },
            { "LevelID", (byte)Scene.SnowMap }, { "RedScore", (byte)0 }, { "BlueScore", (byte)0 }, { "GameSetup", true }, { "GameStart", 0.0 },
            { "RoomState", (byte)State.InGame } }, 10, "carol"));
        Assert.True(InScene(Scene.SnowMap));
        PhotonPlayer carol = PhotonNetwork.masterClient;
        Assert.True(Until(() => Sent("RegisterPlayer")));
        // Carol answers the registration with a start time of 0, and the client then asks for a
        // team.
        PhotonCloud.SendRpcFrom(carol, Match.myView, "Start_Or_Join_Game", 0);
        Assert.True(Until(() => Sent("TeamRequest")));
        // The master's team answer is simulated by setting the local Team property to Blue, and
        // the spawned player takes that team.
        PhotonCloud.SetPlayerProperties(PhotonNetwork.player, new Hashtable { { "Team", (byte)Team.Blue } });
        Assert.True(Until(() => Me != null));
        Assert.Equal(Team.Blue, Me.myTeam);

        // When carol leaves, the local client becomes master and the match stays in game.
        PhotonCloud.RemoveRemotePlayer(carol);
        Engine.RunFrames(3);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal(State.InGame, Match.matchState);
    }

    [Fact]
    public void FreeForAllScoresKillsTracksTheTopPlayerAndEndsAtTheScoreLimit()
    {
        PickMode(0);
        NetworkPlayer bobs = Spawn(Join("bob"));
        // 500 damage to the head from bob kills alice, scores 100 for bob and makes him the top
        // player.
        PhotonCloud.SendRpcFrom(bobs.owner, Me.myPhotonView, "ReceiveDamage", 500f, bobs.owner.ID, (int)HumanBodyBones.Head, Vector3.zero);
        Engine.RunFrames(2);
        Assert.True(Me.isDead);
        Assert.Equal(100, bobs.owner.CustomProperties["Score"]);
        Assert.Equal(bobs.owner.ID, Room["topPlayer"]);
        // With bob gone, topPlayer falls back to alice, the only player left.
        PhotonCloud.RemoveRemotePlayer(bobs.owner);
        Engine.RunFrames(2);
        Assert.Equal(PhotonNetwork.player.ID, Room["topPlayer"]);
        NetworkPlayer carols = Spawn(Join("carol"));
        // At 100 a kill, 14 kills give 1400, still under the 1500 goal; the 15th kill reaches the
        // goal and ends the match with alice winning.
        Kill(carols, 14);
        Assert.Equal(1400, PhotonNetwork.player.CustomProperties["Score"]);
        Assert.Equal(State.InGame, Match.matchState);
        Kill(carols, 1);
        Assert.True(Until(() => Match.matchState == State.MatchEnd, 2));
        Assert.True(Match.didWin);
        Assert.Contains("resultText = Victory", Do("show GameOver_GamePage"));
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void AFreeForAllThatRunsOutOfTimeWithTheTopScoreTiedHasNoWinner()
    {
        PickMode(0);
        // The match length is cut to 10 so the timer runs out within the wait below.
        GameSettingsManager.GetInstance().gameModeSettings.freeForAllMatchSettings.MatchLength = 10;
        NetworkPlayer bobs = Spawn(Join("bob"));
        Kill(bobs, 1);
        PhotonCloud.SendRpcFrom(bobs.owner, Me.myPhotonView, "ReceiveDamage", 500f, bobs.owner.ID, (int)HumanBodyBones.Head, Vector3.zero);
        Assert.True(Until(() => Match.matchState == State.MatchEnd, 15));
        // One kill each leaves both players at 100, so the winner id is -1 and alice sees a
        // defeat.
        Assert.Equal((100, 100), ((int)PhotonNetwork.player.CustomProperties["Score"], (int)bobs.owner.CustomProperties["Score"]));
        Assert.Equal(-1, Match.ffa_WinnderID);
        Assert.Contains("resultText = Defeat", Do("show GameOver_GamePage"));
    }

    [Fact]
    public void TeamDeathMatchBalancesTeamsAndEndsAtTheTeamScoreLimit()
    {
        PickMode(1);
        PhotonPlayer bob = Join("bob");
        // The master puts bob on the team opposite alice, and the next two joiners on different
        // teams.
        Assert.NotEqual(Match.OwnerPlayersTeam, TeamOf(bob));
        Assert.NotEqual(Team.None, TeamOf(bob));
        Assert.NotEqual(TeamOf(Join("carol")), TeamOf(Join("dave")));
        NetworkPlayer bobs = Spawn(bob);
        string score = Match.OwnerPlayersTeam == Team.Red ? "RedScore" : "BlueScore";
        // 19 kills leave the byte team score at 19 with the match still on; the 20th kill ends it
        // with alice's team winning.
        Kill(bobs, 19);
        Assert.Equal((byte)19, Room[score]);
        Assert.Equal(State.InGame, Match.matchState);
        Kill(bobs, 1);
        Assert.True(Until(() => Match.matchState == State.MatchEnd, 2));
        Assert.Equal(Match.OwnerPlayersTeam, Match.winningTeam);
        Assert.True(Match.didWin);
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void StandingInAZoneCapturesItAndHeldZonesScoreUntilTheGameEnds()
    {
        PickMode(2);
        // MaxScore is lowered to 20 so that held zones end the match within the last wait.
        GameSettingsManager.GetInstance().gameModeSettings.capturePointMatchSettings.MaxScore = 20;
        PhotonPlayer bob = Join("bob");
        // Bob is moved to alice's team, so his capture of A counts for her team while her own
        // score stays 0.
        PhotonCloud.SetPlayerProperties(bob, new Hashtable { { "Team", (byte)Match.OwnerPlayersTeam } });
        CapturePoint_Mode mode = (CapturePoint_Mode)Match.GetGameMode();
        Transform bobs = PhotonCloud.InstantiateFor(bob, "Player", mode.capturePointA.transform.position, Quaternion.identity).transform;
        Assert.True(Until(() => mode.capturePointA.owner == Match.OwnerPlayersTeam, 20));
        Assert.Equal(0, (int)UserManager.GetInstance().playerMatchStatData.playerScore);
        // carol, of the other team, pushes A; bob takes her place and protects it: only he is paid
        Transform carols = PhotonCloud.InstantiateFor(Join("carol"), "Player", bobs.position, Quaternion.identity).transform;
        // With bob off A, carol alone turns it neutral; swapping the two puts bob back on A with
        // carol out, and he retakes it.
        bobs.position = Vector3.zero;
        Assert.True(Until(() => mode.capturePointA.owner == Team.None, 3));
        (bobs.position, carols.position) = (carols.position, bobs.position);
        Assert.True(Until(() => mode.capturePointA.owner == Match.OwnerPlayersTeam, 3));
        // Bob's score totals 300 + 150, while alice still gets nothing for A.
        Assert.Equal(300 + 150, bob.CustomProperties["Score"]);
        Assert.Equal(0, (int)UserManager.GetInstance().playerMatchStatData.playerScore);
        // Alice standing on B opens the main-point UI, and capturing B pays her 120.
        Me.myTransform.position = mode.capturePointB.transform.position;
        Assert.True(Until(() => CapturePointUIHandler.GetInstance().mainPointOpen, 2));
        Assert.True(Until(() => mode.capturePointB.owner == Match.OwnerPlayersTeam, 20));
        Assert.Equal(120, (int)UserManager.GetInstance().playerMatchStatData.playerScore);
        // Leaving B closes the UI; nobody enters C, so it stays unowned.
        Me.myTransform.position = Vector3.zero;
        Assert.True(Until(() => !CapturePointUIHandler.GetInstance().mainPointOpen, 2));
        Assert.Equal(Team.None, mode.capturePointC.owner);
        // Held zones keep adding team score until the lowered MaxScore ends the match.
        Assert.True(Until(() => Match.matchState == State.MatchEnd, 60));
        Assert.Equal(Match.OwnerPlayersTeam, Match.winningTeam);
        // The team score the manager reports must catch up with the room's score property for
        // alice's team.
        Assert.True(Until(() => Match.getTeamScore(Match.OwnerPlayersTeam) == (int)Room[Match.OwnerPlayersTeam == Team.Red ? "RedScore" : "BlueScore"], 2));
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void InACapturePointMatchTheMasterReservesACapturePointSpawnForAPlayerUntilItIsReleased()
    {
        PickMode(2);
        PhotonPlayer bob = Join("bob");
        Spawn(bob);
        Engine.RunFrames(2);
        PhotonView spawnView = SpawnManager.GetInstance().GetComponent<PhotonView>();
        // Bob asks the spawn manager's view for a capture-point spawn; the master answers him with
        // GetSpawnPoint, carrying an index into cp_spawnHolder.
        PhotonCloud.SendRpcFrom(bob, spawnView, "SetSpawnPoint", bob.ID, (byte)TeamOf(bob));
        Assert.True(Until(() => Sent("GetSpawnPoint", bob), 3));
        int index = (int)PhotonCloud.SentRpcs.Last(r => r.Method == "GetSpawnPoint").Args[0];
        SpawnEntity point = SpawnManager.GetInstance().cp_spawnHolder.GetChild(index).GetComponent<SpawnEntity>();
        // The point at that index stays reserved until bob's ReleaseReservation frees it.
        Assert.True(point.isReserved);
        PhotonCloud.SendRpcFrom(bob, spawnView, "ReleaseReservation", index, (byte)TeamOf(bob));
        Assert.False(point.isReserved);
    }

    [Fact]
    public void ChatLinesReachTheChatPageGlobalAndTeam()
    {
        PickMode(1);
        PhotonPlayer bob = Join("bob");
        Do("click InGamePageManager.OpenPage ChatPage", "type Chat_GamePage.inputField hello all", "click Chat_GamePage.SendChat");
        // Bob's line flagged true shows on the global tab; his false-flagged line, sent while he
        // is on the other team, shows nowhere.
        PhotonCloud.SendRpcFrom(bob, Match.myView, "Chat", bob.ID, "hi alice", true);
        PhotonCloud.SendRpcFrom(bob, Match.myView, "Chat", bob.ID, "enemy plan", false);
        // Once bob is on alice's team, his next false-flagged line shows on the team tab.
        PhotonCloud.SetPlayerProperties(bob, new Hashtable { { "Team", (byte)Match.OwnerPlayersTeam } });
        Engine.RunFrames(2);
        PhotonCloud.SendRpcFrom(bob, Match.myView, "Chat", bob.ID, "team plan", false);
        string global = Do("show Chat_GamePage");
        Assert.Contains("messageText: hello all", global);
        Assert.Contains("messageText: hi alice", global);
        string team = Do("click Chat_GamePage.ChangeTab 1", "show Chat_GamePage");
        Assert.Contains("messageText: team plan", team);
        Assert.DoesNotContain("enemy plan", team + global);
    }

    [Fact]
    public void AtMatchEndTheStatsAreUploadedAndLeavingReturnsToTheMenu()
    {
        PickMode(0);
        // The shortened match ends on time after alice's two kills, so she wins with a score of
        // 200.
        GameSettingsManager.GetInstance().gameModeSettings.freeForAllMatchSettings.MatchLength = 10;
        Kill(Spawn(Join("bob")), 2);
        Assert.True(Until(() => Match.matchState == State.MatchEnd, 15));
        Assert.True(Match.didWin);
        GameOver_GamePage page = Host.Find(typeof(GameOver_GamePage)) as GameOver_GamePage;
        // The reward text is complete once it names a crate; by then the server holds 2 for KILLS
        // and alice has a match crate.
        Assert.True(Until(() => page.rewardText.text.Contains("Crate"), 2));
        Assert.StartsWith("Kills 2  Deaths 0  Score 200", page.rewardText.text);
        Assert.Equal(2, PlayFabServer.GetStatistic(PlayFabServer.GetAccount("alice").PlayFabId, "KILLS"));
        Assert.Contains(UserManager.GetInstance().matchCrates, crate => !string.IsNullOrEmpty(crate));
        Do("click GameOver_GamePage.LeaveMatch");
        Assert.True(Until(() => InScene(Scene.MainMenu) && Host.Find(typeof(MainPage)) != null));
        Assert.Null(PhotonNetwork.room);
    }

    [Fact]
    public void ARefusedStatsUploadShowsTheServersMessageAndKeepsTheMatchStats()
    {
        StartLoggedIn();
        UserManager user = UserManager.GetInstance();
        user.AddPlayerKill(0, false);
        string weapon = WeaponManager.GetInstance().GetSelectedWeapon(true).instanceID;
        // Removing alice's selected weapon from her server inventory makes the upload fail, and
        // the refusal message names that weapon.
        PlayFabServer.GetAccount("alice").Inventory.RemoveAll(item => item.ItemInstanceId == weapon);
        PlayFab.PlayFabError refused = null;
        user.UpdatePlayerStatistics((stats, match, cash) => { }, error => refused = error);
        Assert.True(Until(() => refused != null, 2f));
        Assert.Equal("No weapon item " + weapon, refused.ErrorMessage);
        // After the refusal, the local kill count and cash are unchanged.
        Assert.Equal(1, (int)user.playerMatchStatData.killCount);
        Assert.Equal(1000, (int)user.Cash);
    }

    [Fact]
    public void AMapStartedDirectlyMakesATestRoomAndSpawnsThePlayer()
    {
        // Starting on a map scene directly builds a room named myRoom and spawns a local,
        // initialised player at a listed spawn point with ACR as the primary weapon.
        Start("DesertMap");
        Assert.True(Until(() => MatchInitializer.GetInstance() != null && MatchInitializer.GetInstance().networkPlayer != null, 5));
        NetworkPlayer player = MatchInitializer.GetInstance().networkPlayer;
        Assert.Equal("myRoom", PhotonNetwork.room.Name);
        Assert.True(player.hasInit && player.isLocal);
        Assert.Contains(player.myTransform.position, SpawnPoints);
        Assert.Equal("ACR", PhotonNetwork.player.CustomProperties["PrimaryWeapon"]);
    }
}
