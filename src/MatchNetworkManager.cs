/*
 * Runs a networked Photon match as a state machine that Update drives through the MatchState
 * stages; on the master client each stage is also written to the "RoomState" room property, so a
 * client that becomes master can resume from it. Clients ask the master to register them by RPC.
 * The master answers by telling them to wait, sending the recorded start time, or reporting that
 * the match ended. Teams, kills and scores travel in room and player custom properties, and the
 * Photon callbacks forward their changes to the BaseGameMode module chosen by the room's
 * "GameMode". Local spawning, kill and death records, chat and the kill feed reach listeners
 * through static and instance events.
 */
using ExitGames.Client.Photon;
using PlayFab;
using PlayFab.ClientModels;
using RogueAgents.States.MatchNetworkStates;
using System;
using System.Collections.Generic;
using System.Linq;
using Unbounded;
using UnityEngine;
using UnityEngine.SceneManagement;
using static GameSettingsManager;

/// <summary>
/// Setup happens in SingletonAwake, and most match transitions come from the Photon callbacks
/// overridden near the end of the class.
/// </summary>
public class MatchNetworkManager : NetworkSingleton<MatchNetworkManager> {
    public enum GameModeEventCode {
        JoinMatch,
        EndMatch,
        RegisterKill
    }

	public enum MatchEventCode
	{
		EnterGame,
		Waiting,
		JoinMatch,
		UpdateScoreBoard,
		KillEvent,
		GameOver
	}

    /// <summary>
    /// The order of these values matters: the code compares them with &lt; and &gt;=, uses the
    /// integer value as an index into allNetworkStates, and sends it as a byte in "RoomState".
    /// </summary>
    public enum MatchState : int
    {
        InitMatch,
        Waiting,
        WaitingForPlayers,
        WaitingForMaster,
        SettingUpMatch,
        GameModeSetup,
        JoinTeam,
        InGame,
        MatchEnd,
        LoadLevel,
    }
	
	public delegate void voidEvent();

	public delegate void void_int_Event(int x);

	public delegate void JoinMath(string pName, bool joined);

    public delegate void KillFeed(string killerPlayer, string deadPlayer, Team killerTeam, int wep);

	public delegate void chatFeed(string playerName, string message, bool sameTeam, bool localPlayer);

	public delegate void deadEvent(int killerPlayer);

	public delegate void GameModeEvent(GameModeEventCode modeEvent, object[] content = null);

	public delegate void MatchEvent(MatchEventCode matchEvent, object[] content = null);

	private static MatchNetworkManager Instance = null;

	public RougeGameManager.GameMode gameMode;

    public MatchNetworkManager.MatchState matchState;

    public Unbounded.Team OwnerPlayersTeam;

    public string playerPrefab;

    public Transform gameModeHolder;

    public Transform gameOverCameraHolder;

    /// <summary>
    /// Counted in seconds, because GameTime subtracts whole seconds of PhotonNetwork.time from it.
    /// </summary>
    public int MatchLength = 500;

    public int amountOfPlayersToStart = 2;
    private StateMachine matchStateMachine;

    /// <summary>
    /// Indexed by (int)MatchState, so EnterState can fetch a state object directly from the enum
    /// value.
    /// </summary>
    private List<RogueAgents.States.MatchNetworkStates.MatchNetworkStates> allNetworkStates;

    /// <summary>
    /// Room property changes that arrive before WaitingForMaster are merged here, and
    /// InitializeMatch replays them to the game mode module once that module is initialized.
    /// </summary>
    private Hashtable cachePropertiesThatChanged;

	public bool didWin;

	public float deathWaitTime = 5f;

	private NetworkPlayer netPlayer;

    /// <summary>
    /// IDs of the players registered with the master before match setup. It stays null until
    /// InitReady or amountOfPlayerReady creates it.
    /// </summary>
    private HashSet<int> playerReady;
    
    /// <summary>
    /// Keyed by Photon player ID. RegisterRemoteNetworkPlayer fills it and
    /// OnPhotonPlayerDisconnected removes entries.
    /// </summary>
    private Dictionary<int, NetworkPlayer> allNetworkPlayers;

	/// <summary>
	/// Keyed by the other player's ID. AddKill increments kill when the local player kills that
	/// player, and AddDeath increments killed when that player kills the local player.
	/// </summary>
	public Dictionary<int, PlayerKillStats> killStats;

	private GameObject OwnerGamePlayer;

	public event MatchEvent matchEvents;

	public event GameModeEvent modeEvents;

	public static event voidEvent PlayerPropertyChange;

	public static event voidEvent KillEvent;

	public static event void_int_Event AssistEvent;

	public static event void_int_Event Kill_int_Event;

	public event voidEvent UpdateRoomScore;

	public event voidEvent UpdateScoreBoard;

	public static event voidEvent OnPlayerSpawn;

	public static event deadEvent OnPlayerDead;

    public static event KillFeed OnKillFeed;

	public static event chatFeed OnGlobalChat;

	public static event chatFeed OnTeamChat;

	public static event JoinMath OnJoinedMatch;

	private int _maxScore;

	public Team winningTeam { get; private set; }

	private int _redScore;

	private int _blueScore;

	private int _topPlayerScore;

	private int _topPlayer;

	/// <summary>
	/// Start timestamp taken from the room's "GameStart", truncated to whole seconds; GameTime
	/// measures elapsed time from it.
	/// </summary>
	private int _gameTime;

	private int currentGameTime;

	private int NextMatchTime;

	private int lastGameWon;

	private bool hasCreatedPlayer;

	private bool isGameOver;

	/// <summary>
	/// Scene name used for the next match. GetNewLevel, the MatchEnded RPC or the "LevelName" room
	/// property can set it.
	/// </summary>
	private string newLevelToLoad = string.Empty;

	/// <summary>
	/// Holds one module per BaseGameMode child of gameModeHolder until InitializeMatch removes
	/// every mode except the room's.
	/// </summary>
	private Dictionary<RougeGameManager.GameMode, BaseGameMode> gameModeModules;

	/// <summary>
	/// Time.time when StartGame resumed the message queue. RegisterRemoteNetworkPlayer announces
	/// joins only after ten seconds past this time, so players who were already in the room at load
	/// are not announced.
	/// </summary>
	private float EnterTime;
	public bool matchSetupCompleted { get; set; }

	[HideInInspector]
	public bool fullyJoinMatch;

    /// <summary>
    /// Copies PhotonNetwork.playerList into a new List, so callers such as getPlayerScore can sort
    /// it without touching Photon's array.
    /// </summary>
    public List<PhotonPlayer> GetPlayerList {
        get {
            var value = new List<PhotonPlayer>();
            for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
                value.Add(PhotonNetwork.playerList[i]);
            }
            return value;
        }
    }

    /// <summary>
    /// Players without a "Team" property are not counted. The property is stored as a byte, so it
    /// must be unboxed as byte before it is compared.
    /// </summary>
    public int GetPlayerInRedCount {
        get {
            int value = 0;
            for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
                object team;
                if (PhotonNetwork.playerList[i].CustomProperties.TryGetValue("Team", out team)) {
                    var t = (byte)team;
                    if (t == (int)Unbounded.Team.Red) {
                        value++;
                    }
                }
            }
            return value;
        }
    }

    /// <summary>
    /// Uses the same filter as GetPlayerInRedCount but returns the matching players.
    /// </summary>
    public List<PhotonPlayer> GetPlayerInRed {
        get {
            var value = new List<PhotonPlayer>();
            for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
                object team;
                if (PhotonNetwork.playerList[i].CustomProperties.TryGetValue("Team", out team)) {
                    var t = (byte)team;
                    if (t == (int)Unbounded.Team.Red) {
                        value.Add(PhotonNetwork.playerList[i]);
                    }
                }
            }
            return value;
        }
    }

    /// <summary>
    /// Same as the red count, for Blue.
    /// </summary>
    public int GetPlayerInBlueCount {
        get {
            int value = 0;
            for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
                object team;
                if (PhotonNetwork.playerList[i].CustomProperties.TryGetValue("Team", out team)) {
                    var t = (byte)team;
                    if (t == (int)Unbounded.Team.Blue) {
                        value++;
                    }
                }
            }
            return value;
        }
    }

    public int GetMaxPlayers {
        get {
            return PhotonNetwork.room.MaxPlayers;
        }
    }

    /// <summary>
    /// Same filter as GetPlayerInRed, for Blue.
    /// </summary>
    public List<PhotonPlayer> GetPlayerInBlue {
        get {
            var value = new List<PhotonPlayer>();
            for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
                object team;
                if (PhotonNetwork.playerList[i].CustomProperties.TryGetValue("Team", out team)) {
                    var t = (byte)team;
                    if (t == (int)Unbounded.Team.Blue) {
                        value.Add(PhotonNetwork.playerList[i]);
                    }
                }
            }
            return value;
        }
    }

    public int matchMaxScore {
        get {
            return _maxScore;
        }
    }

    public PhotonView myView { get; private set; }

    public float matchStartTime { get; private set; }

    public int ffa_WinnderID { get; private set; }

    public PlayerController playerController { get; private set; }

    public Transform myPlayerTransform { get; private set; }

    public int RedScore {
        get {
            return _redScore;
        }
    }

    public int BlueScore {
        get {
            return _blueScore;
        }
    }

    public int TopPlayerScore {
        get {
            return _topPlayerScore;
        }
    }

    /// <summary>
    /// Remaining seconds, never below zero. For example, with MatchLength 500, _gameTime 1000 and
    /// PhotonNetwork.time 1120.7, elapsed is 1120 - 1000 = 120, so 380 is returned; from time 1500
    /// onward it returns 0.
    /// </summary>
    public int GameTime {
        get {
            return Mathf.Max(0, MatchLength - ((int)PhotonNetwork.time - _gameTime));
        }
    }

    /// <summary>
    /// Builds the game mode lookup and the state list. Each child of gameModeHolder must declare a
    /// different gameMode, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    protected override void SingletonAwake() {
        matchSetupCompleted = false;

		didWin = false;

		gameModeModules = new Dictionary<RougeGameManager.GameMode, BaseGameMode>();

        // Children without a BaseGameMode are logged and skipped instead of stopping setup.
        for (int i = 0; i < gameModeHolder.childCount; i++) {
            var gameMode = gameModeHolder.GetChild(i).GetComponent<BaseGameMode>();
            if(gameMode == null) {
                Debug.LogError("No Game Mode on Object: " + gameModeHolder.GetChild(i).name);
                continue;
            }

            gameModeModules.Add(gameMode.gameMode, gameMode);
        }

        matchStateMachine = new StateMachine();
        allNetworkStates = new List<RogueAgents.States.MatchNetworkStates.MatchNetworkStates>();

        // Insert at each enum index works only because every call lands at the current end (0, 1,
        // 2 …). The lines must stay in enum order, or the indexes stop matching the states.
        allNetworkStates.Insert((int)MatchState.InitMatch, new InitMatch(this));
        allNetworkStates.Insert((int)MatchState.Waiting, new Waiting(this));
        allNetworkStates.Insert((int)MatchState.WaitingForPlayers, new WaitingForPlayers(this));
        allNetworkStates.Insert((int)MatchState.WaitingForMaster, new WaitingForMaster(this));
        allNetworkStates.Insert((int)MatchState.SettingUpMatch, new SettingUpMatch(this));
        allNetworkStates.Insert((int)MatchState.GameModeSetup, new GameModeSetup(this));
        allNetworkStates.Insert((int)MatchState.JoinTeam, new JoinTeam(this));
        allNetworkStates.Insert((int)MatchState.InGame, new InGame(this));
        allNetworkStates.Insert((int)MatchState.MatchEnd, new MatchEnd(this));
        allNetworkStates.Insert((int)MatchState.LoadLevel, new LoadLevel(this));

        // Every RPC in this class is sent through this PhotonView.
        myView = GetComponent<PhotonView>();
        allNetworkPlayers = new Dictionary<int, NetworkPlayer>();
		killStats = new Dictionary<int, PlayerKillStats>();

		cachePropertiesThatChanged = new Hashtable();

		isGameOver = false;
    }

    void Start() {        
        // Refreshes PhotonNetworkManager's cached message targets, then starts speed-hack
        // detection, which reports to OnSpeedHackDetected.
        NetworkSingleton<PhotonNetworkManager>.GetInstance().RefreshCacheSendMonoMessageTargets();

        CodeStage.AntiCheat.Detectors.SpeedHackDetector.StartDetection(OnSpeedHackDetected);
    }

    /// <summary>
    /// When speed hacking is detected, leaves the room and loads the main menu asynchronously.
    /// </summary>
    void OnSpeedHackDetected() {
        LeaveMatch();
        Singleton<RougeGameManager>.GetInstance().LoadLevel_Async(RougeGameManager.GameScenes.MainMenu, false);
    }

	//Loading Function
	public void StartGame() {
		// LoadNewMatchLevel pauses the message queue before a scene load, so it is resumed here.
		// EnterTime is recorded only when the queue was actually paused.
		if(!PhotonNetwork.isMessageQueueRunning) {
			PhotonNetwork.isMessageQueueRunning = true;
			EnterTime = Time.time;
		}

        Singleton<UserManager>.GetInstance().MatchStarted();
        EnterState(MatchState.InitMatch);
	}

	/// <summary>
	/// Removes any local player object left from the previous match and restarts from InitMatch
	/// with the game-over flag cleared.
	/// </summary>
	public void ClearLastMatch() {
		if(playerController != null) {
			DestroyPlayer();
			Debug.Log("Player was already Spawned!");
		}

		isGameOver = false;
        EnterState(MatchState.InitMatch);
	}

	void OnApplicationFocus(bool focus) {
		if(!focus && !Application.isEditor) {
		}
	}

	void OnApplicationPause(bool pauseState) {
		// When the app is paused outside the editor, it disconnects from Photon.
		if(pauseState && !Application.isEditor) {
			PhotonNetwork.Disconnect();
		}
	}

	void OnDestroy() {
        CodeStage.AntiCheat.Detectors.SpeedHackDetector.StopDetection();
    }

    void Update() {
        matchStateMachine.Update();
    }

    /// <summary>
    /// Sets matchState before entering the state object, so that state's entry code sees the new
    /// value. Only the master publishes the state as a byte under "RoomState".
    /// </summary>
    public void EnterState(MatchState newState) {
        matchState = newState;

        if(PhotonNetwork.isMasterClient) {
            Hashtable matchProperties = new Hashtable();
            matchProperties.Add("RoomState", (byte)newState);
            PhotonNetwork.room.SetCustomProperties(matchProperties);
        }

        Debug.Log(newState.ToString());
        matchStateMachine.EnterState(allNetworkStates[(int)newState], true);
    }

    /// <summary>
    /// Resets the ready set so it holds only the local player.
    /// </summary>
    public void InitReady() {
        playerReady = new HashSet<int>();
        playerReady.Add(PhotonNetwork.player.ID);
    }

    /// <summary>
    /// Creates the set on first use, so the count is at least 1 (the local player).
    /// </summary>
    public int amountOfPlayerReady() {
        if(playerReady == null)
            InitReady();
        return playerReady.Count;
    }

    /// <summary>
    /// Runs on the master, reached through RequestValidation. The reply depends on the master's own
    /// stage: before GameModeSetup it records the player and replies WaitForMatch (with no reply if
    /// the ready set was never created); at MatchEnd or later it sends the scene to load; in
    /// between it sends the stored start time so the player can join the running match.
    /// </summary>
    [PunRPC]
	public void RegisterPlayer(int playerID) {
        bool playerAdded = false;
        PhotonPlayer sendTo = PhotonPlayer.Find(playerID);

        if (matchState < MatchState.GameModeSetup) {
            if (playerReady == null) return;
            playerAdded = playerReady.Contains(playerID);
            if (playerAdded == false)
                playerReady.Add(playerID);
            myView.RPC("WaitForMatch", sendTo);
        }
        else if(matchState >= MatchState.MatchEnd) {
            myView.RPC("MatchEnded", sendTo, newLevelToLoad);
        }
        else {            
            // "GameStart" is stored as a double and truncated to whole seconds, so 1234.9 becomes
            // 1234.
            int _start = (int)(double)PhotonNetwork.room.CustomProperties["GameStart"];
            myView.RPC("Start_Or_Join_Game", sendTo, _start);
        }
    }

	/// <summary>
	/// Master only. It initializes the match in the game mode and then sends Start_Or_Join_Game to
	/// All, including itself, so the master follows the same GameModeSetup path as every other
	/// client.
	/// </summary>
	public void CreateMatch() {
		if(PhotonNetwork.isMasterClient) {
			gameModeModules[gameMode].InitializeMatch();
            int _gameStart = (int)(double)PhotonNetwork.room.CustomProperties["GameStart"];
            myView.RPC("Start_Or_Join_Game", PhotonTargets.All, _gameStart);
			PhotonNetwork.sendRate = Singleton<GameSettingsManager>.GetInstance().gameSettings.masterClientSendrate;
		}
	}

    /// <summary>
    /// Sends the local player's ID to the master, which handles it in RegisterPlayer.
    /// </summary>
    public void RequestValidation() {
        myView.RPC("RegisterPlayer", PhotonTargets.MasterClient, PhotonNetwork.player.ID);
    }

	[PunRPC]
	public void WaitForMatch() {
        // Moves only up to WaitingForMaster. A client already past it ignores a late reply instead
        // of stepping back.
        if (matchState <= MatchState.WaitingForMaster) {
            EnterState(MatchState.WaitingForMaster);
        }
    }

    [PunRPC]
    public void MatchEnded(string levelToLoad) {
        EnterState(MatchState.MatchEnd);
        newLevelToLoad = levelToLoad;
    }

	// Match State Methods
	//SetupMatch
	public void InitializeMatch() {
		// Reads the mode from the room's "GameMode" byte, resets the local player's match
		// properties, and keeps only that mode's module.
		isGameOver = false;
        matchSetupCompleted = false;

		object _gameMode;
        if (PhotonNetwork.room.CustomProperties.TryGetValue("GameMode", out _gameMode)) {
            var matchProperties = new Hashtable();
            matchProperties.Add("Kills", (byte)0);
            matchProperties.Add("Deaths", (byte)0);
            matchProperties.Add("Score", 0);
            matchProperties.Add(150, (byte)100);
            matchProperties.Add("Team", (byte)0);
            PhotonNetwork.player.SetCustomProperties(matchProperties);

            gameMode = (RougeGameManager.GameMode)(byte)_gameMode;

            // Keys are collected first and removed afterwards, because removing from a Dictionary
            // while enumerating it throws. Every other mode's object is destroyed through
            // DestroyMode.
            var gameModeToRemove = new List<RougeGameManager.GameMode>();
            foreach (var _gameModeKeyValuePair in gameModeModules) {
                if (_gameModeKeyValuePair.Key != gameMode) {
                    gameModeToRemove.Add(_gameModeKeyValuePair.Key);
                    _gameModeKeyValuePair.Value.DestroyMode();
                }
            }
            for (int i = 0; i < gameModeToRemove.Count; i++) {
                gameModeModules.Remove(gameModeToRemove[i]);
            }

            // Once the module is initialized, it receives any room changes cached before this
            // point.
            gameModeModules[gameMode].Initialize(this);
            if (cachePropertiesThatChanged.Count > 0)
            {
                gameModeModules[gameMode].RoomPropertiesChanged(cachePropertiesThatChanged);
            }
        }
        else {
            // If the room has no "GameMode", it leaves the match and goes to the stats menu.
            LeaveMatch();
            Singleton<RougeGameManager>.GetInstance().LoadLevel_Async(RougeGameManager.GameScenes.StatsMenu, false);
        }

        // The send rate depends on role. OnMasterClientSwitched applies it again when the role
        // changes.
        if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.sendRate = Singleton<GameSettingsManager>.GetInstance().gameSettings.masterClientSendrate;
		}
		else {
			PhotonNetwork.sendRate = Singleton<GameSettingsManager>.GetInstance().gameSettings.clientSendRate;
		}
	}

    public void GameModeSetup() {
        gameModeModules[gameMode].SetupGame(matchStartTime);
    }

    /// <summary>
    /// Asks the master for a team. The answer comes back as a "Team" property change, handled in
    /// OnPhotonPlayerPropertiesChanged.
    /// </summary>
    public void RequestTeam() {
        myView.RPC("TeamRequest", PhotonTargets.MasterClient, PhotonNetwork.player.ID);
        Debug.Log("-->>>> Requesting Team");
    }

    [PunRPC]
    void TeamRequest(int playerID) {
        PhotonPlayer tOwner = PhotonPlayer.Find(playerID);

        object _player_team;
        if (tOwner.CustomProperties.TryGetValue("Team", out _player_team)) {
            var team = (Team)(byte)_player_team;

            if (team == Team.None) {
                var requestTeam = gameModeModules[gameMode].SelectTeam(playerID);

                var teamProperties = new Hashtable();
                teamProperties.Add("Team", (byte)requestTeam);
                tOwner.SetCustomProperties(teamProperties);
            }
        }
        else {
            Debug.Log(">>>>> Someones data is off");
        }
    }

    /// <summary>
    /// Enters InGame first, then spawns the local player.
    /// </summary>
    public void SetupComplete() {
        EnterState(MatchState.InGame);
        SpawnPlayer();
    }

    // Controller Methods
    public bool isMatchOver() {
        return isGameOver;
    }

    /// <summary>
    /// Returns null for IDs that are not registered.
    /// </summary>
    public Transform GetPlayerTransform(int playerID) {
        if (allNetworkPlayers.ContainsKey(playerID)) {
            return allNetworkPlayers[playerID].myTransform;
        }
        return null;
    }

    /// <summary>
    /// The default -1 returns the local network player, which stays null until CreatePlayer has
    /// run.
    /// </summary>
    public NetworkPlayer GetNetworkPlayer(int playerID = -1) {
        if (playerID == -1) {
            return netPlayer;
        }
        else if (allNetworkPlayers.ContainsKey(playerID)) {
            return allNetworkPlayers[playerID];
        }
        return null;
    }

    public Transform GetPlayerCameraTarget(int ID) {
        if (allNetworkPlayers.ContainsKey(ID)) {
            return allNetworkPlayers[ID].transform.GetComponent<PlayerController>().GetCameraTarget();
        }
        return null;
    }

    /// <summary>
    /// Unlike the lookups above, this casts directly and needs the player to exist and to have a
    /// "Team" property.
    /// </summary>
    public Team getPlayerTeam(int playerID) {
        var player = PhotonPlayer.Find(playerID);
        return (Team)(byte)player.CustomProperties["Team"];
    }

    /// <summary>
    /// An unknown ID gets a new instance that is not stored, so changes made to it are kept
    /// nowhere.
    /// </summary>
    public PlayerKillStats getKillStats(int ID) {
        if(killStats.ContainsKey(ID)) { 
            return killStats[ID];
        }

        return new PlayerKillStats();
    }

    //Gamemode Methods
    public Transform getOwnerObject() {
        return myPlayerTransform;
    }

	/// <summary>
	/// Registers a spawned player object by Photon ID. If the ID is already registered, the call is
	/// only logged. For remote players it initializes them with their team, turns off collisions
	/// with the local player's CharacterController if the local player has spawned, and announces
	/// the join.
	/// </summary>
	public void RegisterRemoteNetworkPlayer(int _ID, NetworkPlayer _player, bool isOwner) {
        var _player_info = PhotonPlayer.Find(_ID);
        var _player_team = (Team)(byte)_player_info.CustomProperties["Team"];

        if (allNetworkPlayers.ContainsKey(_ID) == false) {
			allNetworkPlayers.Add(_ID, _player);
			if (!isOwner) {
				_player.InitializeRemoteNetworkPlayer(_player_team);
				if (myPlayerTransform != null) {
					Physics.IgnoreCollision(_player.myTransform.GetComponent<CharacterController>(), myPlayerTransform.GetComponent<CharacterController>());
				}

				// For example, with EnterTime 3, a player registered at Time.time 20 is announced,
				// while one at 8 is treated as already present.
				if (Time.time > EnterTime + 10) {
					if (OnJoinedMatch != null) {
						OnJoinedMatch(_player_info.NickName, true);
					}
				}
			}
		}
        else {
            Debug.LogError("Bro, figure it out..Player was already added");
        }
        
    }

	/// <summary>
	/// The first call requests a spawn point with CreatePlayer as the callback. hasCreatedPlayer is
	/// set right after the request, so another call cannot create a second player. Later calls
	/// respawn only if the player object still exists.
	/// </summary>
	public void SpawnPlayer() {
		if(isGameOver)
			return;

		if(hasCreatedPlayer == false) {
            Singleton<SpawnManager>.GetInstance().GetSpawnPoint(CreatePlayer, gameMode);
			InitializeIndicators();
            hasCreatedPlayer = true;
		}
        else {
            if (OwnerGamePlayer == null)
                return;
            else 
                RespawnPlayer();
		}

		// Raised once the spawn or respawn has been requested. Whether the spawn point callback
		// has already run depends on SpawnManager.
		if(OnPlayerSpawn != null) {
			OnPlayerSpawn();
		}
	}

	void CreatePlayer(SpawnManager.SpawnInfo spawnPoint) {
        // Keeps only the yaw of the spawn direction, so the player stands upright. A forward
        // pointing north and upward gives yaw 0 with the pitch dropped.
        var _rot = Quaternion.LookRotation(spawnPoint.forward);
        _rot = Quaternion.Euler(0, _rot.eulerAngles.y, 0);
        OwnerGamePlayer = PhotonNetwork.Instantiate(playerPrefab, spawnPoint.position, _rot, 0);
		OwnerGamePlayer.name = OwnerGamePlayer.name + "LOCAL PLAYER";

		playerController = OwnerGamePlayer.GetComponent<PlayerController>();
		netPlayer = OwnerGamePlayer.GetComponent<NetworkPlayer>();
		myPlayerTransform = playerController.myTransform;

		// OwnerPlayersTeam was set during JoinTeam. Every remote player already registered is then
		// told about the new owner.
		netPlayer.InitializeNetworkPlayer(OwnerPlayersTeam);
		foreach(var player in allNetworkPlayers) {
			player.Value.InitializeRemoteAboutOwner();
        }
	}

	void RespawnPlayer() {
		// A respawn is allowed only while the local player is dead or disabled.
		if(!netPlayer.isDead && !netPlayer.isDisabled) {
			Debug.LogError("Trying to respawn while you are active is FORBIDDEN!");
			return;
		}
        
        Singleton<SpawnManager>.GetInstance().GetSpawnPoint(SetPlayer, gameMode);
	}

    void SetPlayer(SpawnManager.SpawnInfo spawnPoint) {
        netPlayer.RevivePlayer(spawnPoint.position, spawnPoint.forward);
    }

    /// <summary>
    /// Clearing hasCreatedPlayer makes the next SpawnPlayer create a new object instead of
    /// respawning.
    /// </summary>
    void DestroyPlayer() {
		if(OwnerGamePlayer != null) {
			PhotonNetwork.Destroy(OwnerGamePlayer);
        }

		hasCreatedPlayer = false;
    }

	public void InitializeIndicators() {
		foreach(var player in allNetworkPlayers) {
            player.Value.SetIndicator();
        }
	}

    /// <summary>
    /// Self-kills return before any score, property or feed change. Otherwise the game mode
    /// computes property updates for both players, which are applied to the victim and then the
    /// killer. The mode's kill handler runs next, and the kill feed goes to all clients.
    /// </summary>
    public void RegisterKill(int killerID, int victimID, bool headShot) {
        var deadPlayer = PhotonPlayer.Find(victimID);
        var killPlayer = PhotonPlayer.Find(killerID);

        if(victimID == killerID) {
            return;
        }

        var killData = gameModeModules[gameMode].RegisterKill(killPlayer, deadPlayer, headShot);
        deadPlayer.SetCustomProperties(killData.deadPlayerHash);
        killPlayer.SetCustomProperties(killData.killerHash);

        gameModeModules[gameMode].GameModeKillHandler(killPlayer, deadPlayer);

        //////////////////
        //Killfeed       //
        //////////////////
        myView.RPC("ShowKillFeed", PhotonTargets.All, killerID, victimID, (byte)killPlayer.CustomProperties["Team"], (byte)0);

        ////////
        //Events
        if (modeEvents != null) {
            modeEvents(GameModeEventCode.RegisterKill, null);
        }
    }

    /// <summary>
    /// Reports the kill to a PlayFab cloud script. HttpCode 0 (no HTTP response) is treated as a
    /// lost connection and is not retried. Any other error retries until attempts reaches 2: the
    /// first call fails with attempts 0 → 1 and retries; that retry fails with 1 → 2 and stops, so
    /// at most two requests are sent.
    /// </summary>
    public void RegisterKill(string _killerPlayfabId, string _victimPlayfabId, bool _headShot, int attempts = 0) {
        var request = new ExecuteCloudScriptRequest() {
            FunctionName = "RegisterKill",
            FunctionParameter = new { 
                _killerPlayfabId,
                _victimPlayfabId,
                _headShot
            }
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {
            Debug.Log("Kill updated!");

        }, error => {
            if(error.HttpCode == 0) {
                Singleton<NetworkConnector>.GetInstance().LostConnection();
                return;
            }

            Debug.Log("Trying again!! Attempt: " + attempts);
            attempts++;
            if(attempts < 2)
                RegisterKill(_killerPlayfabId, _victimPlayfabId, _headShot, attempts);
            else
                Debug.Log("Tried too much.. i am done!");
        });
    }

    /// <summary>
    /// An ID of -1 means no winner and gives Team.None; any other ID gives Team.Free. GameEnded
    /// compares this ID with the local player's ID.
    /// </summary>
    public void EndGame_Free(int playerID) {
        ffa_WinnderID = playerID;
        winningTeam = ffa_WinnderID == -1 ? Team.None : Team.Free;
        EnterState(MatchState.MatchEnd);
    }

    public void EndGame_Team(Team _winningTeam) {
        winningTeam = _winningTeam;
        EnterState(MatchState.MatchEnd);
    }

    /// <summary>
    /// Only the master broadcasts, and the event reaches All, including the master. The byte[] and
    /// int[] overloads send to matching RPC overloads below.
    /// </summary>
    public void SendEvent(byte eventCode, byte[] content = null) {
        if (!PhotonNetwork.isMasterClient) {
            return;
        }
        myView.RPC("_recieveEvent", PhotonTargets.All, eventCode, content);
    }

    public void SendEvent(byte eventCode, int[] content = null) {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        myView.RPC("_recieveEvent", PhotonTargets.All, eventCode, content);
    }

    [PunRPC]
    void _recieveEvent(byte eventCode, byte[] content = null) {
        gameModeModules[gameMode].RecieveEvent_FromMatch(eventCode, content);
    }

    [PunRPC]
    void _recieveEvent(byte eventCode, int[] content = null)
    {
        gameModeModules[gameMode].RecieveEvent_FromMatch(eventCode, content);
    }

    public void UpdateScoreBoardEvent() {
        if(matchEvents != null) {
            // The content array is the local player's transform followed by the other side's score
            // from the game mode.
            matchEvents(MatchEventCode.UpdateScoreBoard, new object[] { getOwnerObject(), getOtherScore() });
        }
    }

    public void GameEnded() {
		// The game-over flag is set before the player is destroyed, so later SpawnPlayer calls
		// return at once.
		isGameOver = true;

		DestroyPlayer();

		// The master closes the room and hides it so no one new joins a finished match.
		if(PhotonNetwork.isMasterClient) {
			PhotonNetwork.room.IsOpen = false;
			PhotonNetwork.room.IsVisible = false;
		}
        
        // In free-for-all the local player wins only when its ID matches the winner ID. In team
        // modes the local player's team must equal the winning team.
        if (gameMode == RougeGameManager.GameMode.FreeForAll) {
            didWin = PhotonNetwork.player.ID == ffa_WinnderID;
        }
        else {
            didWin = OwnerPlayersTeam == winningTeam;
        }

        Singleton<UserManager>.GetInstance().MatchEnded(didWin);

        Singleton<GameCameraRig>.GetInstance().SetContraint(gameOverCameraHolder);
        InGamePageManager _pm = Singleton<PageManager>.GetInstance() as InGamePageManager;
		_pm.OpenPage(InGamePageManager.Pages.GameOverPage, false);
    }

	/// <summary>
	/// Publishes "LevelName". Each client's OnPhotonCustomRoomPropertiesChanged stores it and loads
	/// the level once that client is at MatchEnd or later. After GetNewLevel, this reloads the
	/// current scene.
	/// </summary>
	public void MasterClientRestartGame() {
        Hashtable _newLevel = new Hashtable();
        _newLevel.Add("LevelName", newLevelToLoad);
        PhotonNetwork.room.SetCustomProperties(_newLevel);
	}

	public void GetNewLevel() {
        newLevelToLoad = SceneManager.GetActiveScene().name;
    }

    [PunRPC]
    public void LoadNewLevel() {}

    void LoadNewMatchLevel() {
        // Pausing the message queue keeps RPCs and property events from being handled during the
        // scene load. StartGame turns the queue back on.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene(newLevelToLoad);
    }

    [PunRPC]
    void ShowKillFeed(int killerID, int victimID, byte kTeam, byte wep) {
        // Player names are looked up only when a listener is attached.
        if (OnKillFeed != null) {
            var deadPlayer = PhotonPlayer.Find(victimID);
            var killPlayer = PhotonPlayer.Find(killerID);
            Team kteam = (Team)kTeam;

            OnKillFeed(killPlayer.NickName, deadPlayer.NickName, kteam, wep);
        }
    }

	/// <summary>
	/// The count is kept against the victim's ID. A weaponIndex of -1 credits the local network
	/// player's current weapon to UserManager.
	/// </summary>
	public void AddKill(int victim, bool headShot, int weaponIndex) {
        if (killStats.ContainsKey(victim)) {
            killStats[victim].kill++;
        }
        else {
            var stat = new PlayerKillStats();
            stat.kill++;
            killStats.Add(victim, stat);
        }

        if (matchEvents != null) {
            matchEvents(MatchEventCode.KillEvent, null);
        }

        if (KillEvent != null) {
            KillEvent();
        }

        if(Kill_int_Event != null) {
            Kill_int_Event(headShot ? 1 : 0);
        }
        Singleton<UserManager>.GetInstance().AddPlayerKill((weaponIndex == -1) ? netPlayer.WeaponIndex : weaponIndex, headShot);
    }

    public void AddAssist(int amount) {
        // Keeps assist values between 10 and 70: 5 becomes 10, 40 stays 40, 90 becomes 70.
        amount = Mathf.Clamp(amount, 10, 70);
        Singleton<UserManager>.GetInstance().AddPlayerAssit(amount);

        if(AssistEvent != null) {
            AssistEvent(amount);
        }
    }

    public void AddDeath(int killer) {
        // A death caused by the local player is not added to killStats, but it still raises
        // OnPlayerDead and counts as a death.
        if(killer != PhotonNetwork.player.ID) {
            if(killStats.ContainsKey(killer)) {
                killStats[killer].killed++;
            }
            else {
                var stat = new PlayerKillStats();
                stat.killed++;
                killStats.Add(killer, stat);
            }
        }   

		if(OnPlayerDead != null) {
			OnPlayerDead(killer);
		}
        Singleton<UserManager>.GetInstance().AddPlayerDeath();
	}

    public bool teamMode() {
        return gameMode != RougeGameManager.GameMode.FreeForAll;
    }

    public void LeaveMatch() {
        PhotonNetwork.LeaveRoom(true);
    }

    /// <summary>
    /// The sender also receives its own message, because the RPC goes to All.
    /// </summary>
    public void sendChat(string message, bool isGlobalChat) {
        myView.RPC("Chat", PhotonTargets.All, PhotonNetwork.player.ID, message, isGlobalChat);
    }

    /// <summary>
    /// Sorted by kills, highest first. Free and None both return every player. Any other team
    /// returns an empty list.
    /// </summary>
    public List<PhotonPlayer> getPlayerScore(Team _pTeam) { 
        var players = new List<PhotonPlayer>();
        switch(_pTeam) {
            case Team.Red:
                players = GetPlayerInRed;
                players.Sort(GetSortPlayerByKills);
                break;
            case Team.Blue:
                players = GetPlayerInBlue;
                players.Sort(GetSortPlayerByKills);
                break;
            case Team.Free:
                players = GetPlayerList;
                players.Sort(GetSortPlayerByKills);
                break;
            case Team.None:
                players = GetPlayerList;
                players.Sort(GetSortPlayerByKills);
                break;
        }
        return players;
    }

    /// <summary>
    /// Free and None share the top player score. Any other team gives 0.
    /// </summary>
    public int getTeamScore(Team _pTeam) {
        var score = 0;
        switch(_pTeam) {
            case Team.Red:
                score = RedScore;
                break;
            case Team.Blue:
                score = BlueScore;
                break;
            case Team.None:
            case Team.Free:
                score = TopPlayerScore;
                break;
            default:
                break;
        }
        return score;
    }

    public BaseGameMode GetGameMode() {
        return gameModeModules[gameMode];
    }

    public int getGameTime() {
        return gameModeModules[gameMode].GameTime;
    }

    public int getOwnerScore() {
        return gameModeModules[gameMode].ownerScore;
    }

    public int getOtherScore() {
        return gameModeModules[gameMode].otherScore;
    }

    public int getGoalScore() {
        return gameModeModules[gameMode].MaxScore;
    }

    /// <summary>
    /// Compares by subtracting player1 from player2, so more kills sort first. With 7 and 3 kills,
    /// 3 - 7 = -4 places player1 first. If either player lacks "Kills", they count as equal.
    /// </summary>
    static int GetSortPlayerByKills(PhotonPlayer player1, PhotonPlayer player2) {
        if (player1.CustomProperties["Kills"] != null && player2.CustomProperties["Kills"] != null)
            return (byte)player2.CustomProperties["Kills"] - (byte)player1.CustomProperties["Kills"];
        else
            return 0;
    }

    /// <summary>
    /// The stored type differs by mode (byte in team deathmatch, int in capture point and
    /// free-for-all), and the unboxing cast must match it exactly. Other modes leave the scores
    /// unchanged.
    /// </summary>
    private void UpdateTeamScore() {
        switch(gameMode) {
            case RougeGameManager.GameMode.FreeForAll:
                _topPlayerScore = (int)PhotonNetwork.room.CustomProperties["topPlayerScore"];
                break;
            case RougeGameManager.GameMode.TeamDeathMatch:
                _redScore = (byte)PhotonNetwork.room.CustomProperties["RedScore"];
                _blueScore = (byte)PhotonNetwork.room.CustomProperties["BlueScore"];
                break;
            case RougeGameManager.GameMode.CapturePoint:
                _redScore = (int)PhotonNetwork.room.CustomProperties["RedScore"];
                _blueScore = (int)PhotonNetwork.room.CustomProperties["BlueScore"];
                break;
        }
    }

    [PunRPC]
    void Start_Or_Join_Game(int _gameStartTime) {
        Debug.Log("Joim Match");
        if(modeEvents != null) {
            modeEvents(GameModeEventCode.JoinMatch, null);
        }

        if(matchEvents != null) {
			matchEvents(MatchEventCode.JoinMatch, null);
		}

		_gameTime = _gameStartTime;
		matchStartTime = _gameStartTime;

		UpdateTeamScore();

        EnterState(MatchState.GameModeSetup);
    }
    
    [PunRPC]
    public void Chat(int pID, string message, bool globalChat) {
        var player = PhotonPlayer.Find(pID);
        var pName = player.NickName;
        var pTeam = (Team)(byte)player.CustomProperties["Team"];
        // Always false in free-for-all, so team chat never shows in that mode.
        var isOwnerTeam = gameMode != RougeGameManager.GameMode.FreeForAll && pTeam == OwnerPlayersTeam;

        // Global chat goes to OnGlobalChat, or to the log when no listener is attached. Every
        // client receives team messages, but only clients on the sender's team pass them to
        // OnTeamChat.
        if(globalChat) {
            if(OnGlobalChat != null) {
                OnGlobalChat(pName, message, isOwnerTeam, PhotonNetwork.player == player);
            }
            else {
                Debug.Log(pName + ": " + message + " {" + pTeam + "}");
            }
        }
        else if(gameMode != RougeGameManager.GameMode.FreeForAll && OnTeamChat != null && isOwnerTeam) {
            OnTeamChat(pName, message, isOwnerTeam, PhotonNetwork.player == player);
        }
    }

    /// <summary>
    /// Returns true if any of the given keys is present, and false for an empty key list.
    /// </summary>
    public bool isKeyInHash(Hashtable hash, params string[] allKey) {
        for(int i = 0; i < allKey.Length; i++) {
            if(hash.ContainsKey(allKey[i]))
                return true;
        }
        return false;
    }

    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient) {
		Debug.Log("Master Client Change");
		bool isMine = newMasterClient.ID == PhotonNetwork.player.ID;

		// A client that did not become master only switches to the client send rate.
		if(!isMine) {
			PhotonNetwork.sendRate = Singleton<GameSettingsManager>.GetInstance().gameSettings.clientSendRate;
			return;
		}
		PhotonNetwork.sendRate = Singleton<GameSettingsManager>.GetInstance().gameSettings.masterClientSendrate;
		Debug.Log("We are the new master client");

        object _state;
        // The new master resumes from the published stage. Any stage before GameModeSetup restarts
        // from InitMatch, GameModeSetup and JoinTeam are entered again, MatchEnd is entered again,
        // and InGame and LoadLevel leave the local state as it is. With no "RoomState" the match
        // restarts from InitMatch.
        if (PhotonNetwork.room.CustomProperties.TryGetValue("RoomState", out _state)) {
            var _curRoomState = (MatchState)(byte)_state;
            switch (_curRoomState) {
                case MatchState.InitMatch:
                case MatchState.Waiting:
                case MatchState.WaitingForPlayers:
                case MatchState.WaitingForMaster:
                case MatchState.SettingUpMatch:
                    EnterState(MatchState.InitMatch);
                    break;
                case MatchState.GameModeSetup:
                case MatchState.JoinTeam:
                    EnterState(_curRoomState);
                    break;
                case MatchState.InGame:
                    break;
                case MatchState.MatchEnd:
                    EnterState(MatchState.MatchEnd);
                    break;
                case MatchState.LoadLevel:
                    break;
            }
        }
        else {
            EnterState(MatchState.InitMatch);
        }
    }
	
	public override void OnDisconnectedFromPhoton() {
    }

	public override void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged) {
        // Only the master in SettingUpMatch handles a change to "GameStart". A true "GameSetup"
        // completes setup in the game mode, a false one does nothing, and a missing one restarts
        // the whole match and skips the rest of this method.
        if (PhotonNetwork.isMasterClient && matchState == MatchState.SettingUpMatch) {
            if(isKeyInHash(propertiesThatChanged, new string[] { "GameStart" })) {
                object gameSetup;
                if (PhotonNetwork.room.CustomProperties.TryGetValue("GameSetup", out gameSetup)) {
                    bool _gameSetUp = (bool)gameSetup;
                    if (_gameSetUp) {
                        matchSetupCompleted = true;
                        gameModeModules[gameMode].InitilizeSetup();
                        Debug.Log("Match Setup Complete");
                    }
                }
                else {
                    Debug.Log("Major Error!!!!!! Initilizing Match Again");
                    ClearLastMatch();
                    StartGame();
                    return;
                }
            }
        }

        if(scoreChanged(propertiesThatChanged)) {
            UpdateTeamScore();
        }

		// Stores the next scene name every time; the load starts only if this client is already at
		// MatchEnd or later.
		if(propertiesThatChanged.ContainsKey("LevelName")) {
			newLevelToLoad = (string)propertiesThatChanged["LevelName"];
			if(matchState >= MatchState.MatchEnd) {
				LoadNewMatchLevel();
			}
		}

        // Before WaitingForMaster, changes are merged into the cache, where later values for a key
        // replace earlier ones. From WaitingForMaster on, they go straight to the active game
        // mode.
        if(matchState < MatchState.WaitingForMaster) {
            cachePropertiesThatChanged.Merge(propertiesThatChanged);
        }
        else {
            gameModeModules[gameMode].RoomPropertiesChanged(propertiesThatChanged);
        }
    }

    /// <summary>
    /// Team modes look for "RedScore" or "BlueScore". Every other mode looks for "topPlayerScore".
    /// </summary>
    bool scoreChanged(Hashtable propertiesThatChanged) {
        if(gameMode == RougeGameManager.GameMode.TeamDeathMatch || gameMode == RougeGameManager.GameMode.CapturePoint)
            return propertiesThatChanged.ContainsKey("RedScore") || propertiesThatChanged.ContainsKey("BlueScore");

        return propertiesThatChanged.ContainsKey("topPlayerScore");
    }

    public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { 
        // Photon passes the player first and the changed properties second.
        var player = playerAndUpdatedProps[0] as PhotonPlayer;
        var _updatedProps = playerAndUpdatedProps[1] as Hashtable;

        // During JoinTeam, a real team assigned to the local player is stored and starts the local
        // game. An update that sets Team to None returns early, skipping the forwarding below.
        if(matchState == MatchState.JoinTeam) {
            object _team;
            if(player == PhotonNetwork.player && _updatedProps.TryGetValue("Team", out _team)) {
                if((byte)_team == (int)Team.None) {
                    return;
                }

                OwnerPlayersTeam = (Team)(byte)_team;

                gameModeModules[gameMode].StartLocalGame();
                matchEvents(MatchEventCode.JoinMatch, null);
            }
        }

        gameModeModules[gameMode].OnPhotonPlayerPropertiesChanged(playerAndUpdatedProps);
        if (PlayerPropertyChange != null) {
            PlayerPropertyChange();
        }
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
        try {
            // Only the master prunes the ready set, and only while the published stage is before
            // SettingUpMatch.
            if (PhotonNetwork.isMasterClient) {
                object _state;
                if (PhotonNetwork.room.CustomProperties.TryGetValue("RoomState", out _state)) {
                    var _curRoomState = (MatchState)(byte)_state;
                    if (_curRoomState < MatchState.SettingUpMatch) {
                        if (playerReady != null && playerReady.Contains(otherPlayer.ID)) {
                            playerReady.Remove(otherPlayer.ID);
                        }
                    }
                }
            }

            // The player's object and kill stats are dropped, and listeners get a leave notice
            // through OnJoinedMatch with false.
            if (allNetworkPlayers.ContainsKey(otherPlayer.ID)) {
                allNetworkPlayers.Remove(otherPlayer.ID);
            }

            if (killStats.ContainsKey(otherPlayer.ID)) {
                killStats.Remove(otherPlayer.ID);
            }

            if(OnJoinedMatch != null) {
                OnJoinedMatch(otherPlayer.NickName, false);
            }
        } catch {
            Debug.Log("Error on OnPhotonPlayerDisconnected");
        }
    }
}
