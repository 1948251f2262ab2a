/*
 * Wraps PhotonNetwork for the session: it connects to the best cloud server or a chosen region,
 * switches regions, creates and joins rooms, publishes the player's loadout and match stats as
 * custom properties, and counts online friends. A region change spans several callbacks: the
 * target is parked in PendingRegion, the client disconnects, and OnDisconnectedFromPhoton
 * reconnects to it, while -1 marks a normal session and -2 a logout. Outcomes reach other code
 * through the three static events, which carry enum values as ints, and through
 * NetworkConnector.LostConnection. Matchmaking caches mode and map in matchData so that a failed
 * random join can create a room instead.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;
using ExitGames;
using ExitGames.Client;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonNetworkManager : NetworkSingleton<PhotonNetworkManager>
{
    #region Ping Match
    public RougeGameManager.GameScenes hardSet_Map = RougeGameManager.GameScenes.MainMenu;

    /// <summary>
    /// Each event passes an int that listeners cast back: messageEvent carries MessageEvent,
    /// cloudChangeEvent carries CloudChangeState, and gameChangeEvent carries CloudGameState.
    /// </summary>
    public delegate void voidMessage(int eventType);

    public static event voidMessage messageEvent;

    public static event voidMessage cloudChangeEvent;

    public static event voidMessage gameChangeEvent;
    private int reconnectRegion = -1;
    public bool isPrototype = false;
    /// <summary>
    /// True only from OnJoinedLobby until a disconnect, connection failure or capacity callback
    /// clears it; Disconnect does nothing while it is false.
    /// </summary>
    public bool isConnected = false;
    private bool shouldReconnectToRegion = false;
    /// <summary>
    /// -1 is the normal state, set after every connection. -2 is set by Logout. A value of 0 or
    /// more is a CloudRegionCode still waiting to be connected. ConnectToPhoton and
    /// OnDisconnectedFromPhoton both branch on this.
    /// </summary>
    private int PendingRegion = -1;
    /// <summary>
    /// Until this is true, ChangeServerCloud only records the region in PendingRegion and leaves
    /// connecting to ConnectToPhoton.
    /// </summary>
    public bool FirstConnectionMade = false;

    /// <summary>
    /// Held from FindFriends until OnUpdatedFriendList calls it once and clears it.
    /// </summary>
    private Action<int> friendListSearchMethod = null;

    #region MatchInfo
    /// <summary>
    /// Cache the data for match making
    /// </summary>
    private MatchData matchData;

    /// <summary>
    /// Set only by the enum overload of CreateRoom and only logged in MoveToGameScene; the scene
    /// actually loaded comes from the room's SceneID property.
    /// </summary>
    private RougeGameManager.GameScenes mapToLoad = RougeGameManager.GameScenes.MainMenu;

    [Serializable]
    public class MatchData
    {
        public int mode;
        public RougeGameManager.GameScenes mapName;

        public MatchData() { }
    }
    #endregion
    public enum CloudChangeState
    {
        OnServerChangeStart,
        OnServerChangeEnd,
        OnServerChangeFail,
    }

    public enum CloudGameState
    {
        OnCreate,
        OnSearching,
        OnRandomJoinBegin,
        OnRandomJoinFail,
        OnJoinBegin,
        OnJoinFail,
    }

    public enum MessageEvent
    {
        ConnectionFail,
        ConnectSucess,
    }

    public enum GameMode
    {
        FFA,
        TDM,
    }
    #endregion

    #region Unity Functions

    /// <summary>
    /// autoJoinLobby makes the client enter the lobby after reaching the master server, so
    /// OnJoinedLobby is where a connection counts as complete. The selection subscriptions push
    /// later character and weapon picks straight to player properties. Both send rates start at 10;
    /// sendRate is replaced by the configured client rate on each lobby or room join.
    /// </summary>
    void Start()
    {
        matchData = new MatchData();

        RefreshCacheSendMonoMessageTargets();
        PhotonNetwork.autoJoinLobby = true;
        Singleton<CharacterManager>.GetInstance().onCharacterSelect += SetCharacter;
        Singleton<WeaponManager>.GetInstance().onWeaponSelect += SetWeapon;
        PhotonNetwork.UseRpcMonoBehaviourCache = true;

        PhotonNetwork.sendRate = 10;
        PhotonNetwork.sendRateOnSerialize = 10;
    }

    public void RefreshCacheSendMonoMessageTargets()
    {
        // Caches the objects carrying a PhotonType component as targets for Photon's mono
        // messages.
        PhotonNetwork.CacheSendMonoMessageTargets(typeof(PhotonType));
        Debug.Log("Refreshing CacheSendMonoMessageTargets");
    }
    #endregion

    #region server/game change state Region
    /// <summary>
    /// Only call when disconnected state confirm is verified
    /// </summary>
    public void ConnectToPhoton()
    {
        // Also lets through a peer that was created but never connected. PendingRegion -1 or -2
        // means no region is waiting, so the player name is set from the user and the best cloud
        // server is used. Any other value is a region chosen before the first connection;
        // FirstConnectionMade is set first so that ChangeServerCloud connects instead of storing
        // the region again.
        if (!PhotonNetwork.connected || PhotonNetwork.connectionStateDetailed == ClientState.PeerCreated)
        {
            //First connection
            if (PendingRegion == -1 || PendingRegion == -2)
            {
                PhotonNetwork.playerName = Singleton<UserManager>.GetInstance().username;
                PhotonNetwork.ConnectToBestCloudServer(Singleton<RougeGameManager>.GetInstance().GameVersion);
            }
            //Manual Region
            else
            {
                FirstConnectionMade = true;
                ChangeServerCloud((CloudRegionCode)PendingRegion);
            }
        }
    }

    /// <summary>
    /// Change server to default, regarless if its connected or not
    /// </summary>
    public void ChangeServerCloud(CloudRegionCode region)
    {
        // Raised on every call, so a switch while connected announces OnServerChangeStart twice:
        // once now and once when OnDisconnectedFromPhoton calls back in.
        if (cloudChangeEvent != null)
        {
            cloudChangeEvent.Invoke((int)CloudChangeState.OnServerChangeStart);
        }

        //Disconnect from cloud before change server
        if (PhotonNetwork.connected && FirstConnectionMade)
        {
            PendingRegion = (int)region;
            Invoke("DelayedDisconnect", 0.2f);
        }
        else
        {
            if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppID) == false)
            {
                // Before any connection the region is only parked; ConnectToPhoton picks it up
                // later.
                if (!FirstConnectionMade)
                {
                    PendingRegion = (int)region;
                    return;
                }
                // The choice is saved under "PhotonPreferredRegion" and set as Photon's preferred
                // region before connecting.
                PlayerPrefs.SetInt("PhotonPreferredRegion", (int)region);
                PhotonNetwork.PhotonServerSettings.PreferredRegion = region;
                PhotonNetwork.ConnectToRegion(region, Singleton<RougeGameManager>.GetInstance().GameVersion);
            }
            else
            {
                Debug.LogWarning("Need your AppId for change server, please add it in PhotonServerSettings");
            }
        }
    }

    private void DelayedDisconnect()
    {
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Call when the game it end, disconnect to the cloud
    /// </summary>
    public void Disconnect()
    {
        if (!isConnected)
            return;

        PhotonNetwork.Disconnect();
    }

    /// <summary>
    ///  Called when player logout
    /// </summary>
    public void Logout()
    {
        // -2 makes OnDisconnectedFromPhoton skip both the lost-connection report and the
        // reconnect, and makes the next ConnectToPhoton go to the best cloud server.
        PendingRegion = -2;
        PhotonNetwork.Disconnect();
    }
    #endregion
    /// <summary>
    /// Maps a region index to its CloudRegionCode; any index not listed returns
    /// CloudRegionCode.none.
    /// </summary>
    public CloudRegionCode getRegionCode(int _region)
    {
        switch (_region)
        {
            //North America East (US East)
            case 1:
                return CloudRegionCode.us;
            //North America West (US West)
            case 6:
                return CloudRegionCode.usw;
            //Europe (West Europe)
            case 0:
                return CloudRegionCode.eu;
            //Japan (Tokyo)
            case 3:
                return CloudRegionCode.jp;
            //South America (Brazil)
            case 7:
                return CloudRegionCode.sa;
            //Korea
            case 9:
                return CloudRegionCode.kr;
            //India
            case 10:
                return CloudRegionCode.@in;
            //Austraila
            case 5:
                return CloudRegionCode.au;
            //Canada East
            case 8:
                return CloudRegionCode.cae;
            //Asia (Singapore)
            case 2:
                return CloudRegionCode.asia;
            default:
                return CloudRegionCode.none;
        }
    }

    /// <summary>
    /// Display name for a region; none or any unlisted code gives an empty string.
    /// </summary>
    public string getRegionString(CloudRegionCode regions)
    {
        switch (regions)
        {
            case CloudRegionCode.eu:
                return "Europe";
            case CloudRegionCode.us:
                return "USA, East";
            case CloudRegionCode.asia:
                return "Asia";
            case CloudRegionCode.jp:
                return "Japan";
            case CloudRegionCode.au:
                return "Australia";
            case CloudRegionCode.usw:
                return "USA, West";
            case CloudRegionCode.sa:
                return "South America";
            case CloudRegionCode.cae:
                return "Canada, East";
            case CloudRegionCode.kr:
                return "South Korea";
            case CloudRegionCode.@in:
                return "India";
            default:
                return string.Empty;
        }
    }

    public int getCurrentRegion()
    {
        return -1;
    }

    #region Game Creation/ Joining / Deleting Room
    #region Create
    /// <summary>
    /// Lobby listings expose only GameMode and SceneName; SceneID stays in the room properties for
    /// MoveToGameScene to read. This overload leaves mapToLoad unchanged.
    /// </summary>
    public void CreateRoom(int gameMode, int maxPlayer, string RoomName, string mapName)
    {
        //Set game settings
        Hashtable roomProps = new Hashtable();
        roomProps.Add(PropertiesKeys.GameMode, (byte)gameMode);
        roomProps.Add(PropertiesKeys.SceneName, mapName);
        // A map name that names no scene (a test room) stands for the map the player is on.
        RougeGameManager.GameScenes scene;
        // Enum.TryParse also accepts numeric strings such as "3". The fallback Enum.Parse throws
        // an ArgumentException if the active scene's name is not a GameScenes member.
        if (!Enum.TryParse(mapName, out scene))
        {
            scene = (RougeGameManager.GameScenes)Enum.Parse(typeof(RougeGameManager.GameScenes), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
        // Stored as a byte because MoveToGameScene unboxes it with a byte cast, which fails for
        // any other boxed type.
        roomProps.Add(PropertiesKeys.SceneID, (byte)scene);

        string[] lobby = new string[] { PropertiesKeys.GameMode, PropertiesKeys.SceneName };

        RoomOptions roomOption = new RoomOptions();
        roomOption.MaxPlayers = (byte)maxPlayer;
        roomOption.IsVisible = true;
        roomOption.IsOpen = true;
        roomOption.CustomRoomProperties = roomProps;
        roomOption.CleanupCacheOnLeave = true;
        roomOption.CustomRoomPropertiesForLobby = lobby;

        // JoinOrCreateRoom joins an existing room of that name, and the options apply only when it
        // creates the room.
        PhotonNetwork.JoinOrCreateRoom(RoomName, roomOption, null);

        if (gameChangeEvent != null)
        {
            // GetHashCode on an int-backed enum yields its numeric value, so listeners receive 0
            // for OnCreate, as with an int cast.
            gameChangeEvent(PhotonNetworkManager.CloudGameState.OnCreate.GetHashCode());
        }
    }

    /// <summary>
    /// Create room with Enum
    /// </summary>
    /// <param name="gameMode"></param>
    /// <param name="maxPlayer"></param>
    /// <param name="RoomName"></param>
    public void CreateRoom(int gameMode, int maxPlayer, string RoomName, RougeGameManager.GameScenes MapName = RougeGameManager.GameScenes.DesertMap)
    {
        //Set game settings
        Hashtable roomProps = new Hashtable();
        roomProps.Add(PropertiesKeys.GameMode, (byte)gameMode);
        roomProps.Add(PropertiesKeys.SceneName, MapName.ToString());
        roomProps.Add(PropertiesKeys.SceneID, (byte)MapName);

        string[] lobby = new string[] { PropertiesKeys.GameMode, PropertiesKeys.SceneName };

        RoomOptions roomOption = new RoomOptions();
        roomOption.MaxPlayers = (byte)maxPlayer;
        roomOption.IsVisible = true;
        roomOption.IsOpen = true;
        roomOption.CustomRoomProperties = roomProps;
        roomOption.CleanupCacheOnLeave = true;
        roomOption.CustomRoomPropertiesForLobby = lobby;


        // Kept only for the log line in MoveToGameScene.
        mapToLoad = MapName;

        PhotonNetwork.JoinOrCreateRoom(RoomName.ToString(), roomOption, null);

        if (gameChangeEvent != null)
        {
            gameChangeEvent(PhotonNetworkManager.CloudGameState.OnCreate.GetHashCode());
        }

    }

    /// <summary>
    /// Join and auto find game base on game mode
    /// </summary>
    /// <param name="Mode"></param>
    public void JoinMatch(int Mode)
    {
        if (matchData == null)
        {
            matchData = new MatchData();
        }

        Hashtable RoomMode = new Hashtable();
        RoomMode[PropertiesKeys.GameMode] = (byte)Mode;

        // Mode and map are cached so that OnPhotonRandomJoinFailed can create a matching room when
        // no open room has this mode.
        matchData.mode = Mode;

        //For testing with the Test Mode, use the same map its on
        //that way do not have to worry about make a duplicate copy of the file and network object, for testing
        if (Application.isEditor && hardSet_Map >= RougeGameManager.GameScenes.DesertMap)
        {
            matchData.mapName = hardSet_Map;
        }
        else
        {
            // Keys are scene enum values as ints and every weight is 30, so the three maps are
            // weighted equally; the picked key is cast back to GameScenes.
            var probablityMap = new Dictionary<int, int>()
            {
                //Disabling Industrial(9) and Urban Battle(10) until further notice
                {(int)RougeGameManager.GameScenes.DesertMap , 30},
                {(int)RougeGameManager.GameScenes.SnowMap, 30},
                {(int)RougeGameManager.GameScenes.Slum, 30}
            };

            var randomer = WeightedRandomizer.From(probablityMap);

            matchData.mapName = (RougeGameManager.GameScenes)randomer.TakeOne();
        }

        // Filters only on the GameMode byte, which must match the byte stored by CreateRoom. 0
        // expected players leaves room size out of the filter. OnSearching is raised only when the
        // request was sent.
        if (PhotonNetwork.JoinRandomRoom(RoomMode, 0, MatchmakingMode.FillRoom, null, string.Empty) && gameChangeEvent != null)
        {
            gameChangeEvent(PhotonNetworkManager.CloudGameState.OnSearching.GetHashCode());
        }
    }

    /// <summary>
    /// Join game with custom name
    /// </summary>
    /// <param name="matchName"></param>
    public void JoinMatch(string matchName)
    {
        // Joins by exact room name; a failure arrives in OnPhotonJoinRoomFailed.
        PhotonNetwork.JoinRoom(matchName);
        if (gameChangeEvent != null)
        {
            gameChangeEvent(PhotonNetworkManager.CloudGameState.OnJoinBegin.GetHashCode());
        }
    }

    /// <summary>
    /// Polls once per frame until the room is set, then pauses Photon's message queue so that
    /// incoming messages wait while the scene loads. The scene comes from the room's SceneID byte.
    /// </summary>
    IEnumerator MoveToGameScene()
    {
        //Wait until the player is in the game first
        while (PhotonNetwork.room == null)
        {
            yield return null;
        }
        // Temporary disable processing of futher network messages
        PhotonNetwork.isMessageQueueRunning = false;
        Debug.Log("Loading this map: " + mapToLoad);
        RougeGameManager.GameScenes scene = (RougeGameManager.GameScenes)((byte)PhotonNetwork.room.CustomProperties[PropertiesKeys.SceneID]);
        Singleton<RougeGameManager>.GetInstance().LoadLevel_Async(scene);
    }
    #endregion

    /// <summary>
    /// Pushes the current character and both weapons; called after each lobby and room join,
    /// following the reset of match stats there.
    /// </summary>
    public void initializePlayerData()
    {
        SetCharacter(Singleton<CharacterManager>.GetInstance().selectedCharacter.characterID);

        string PrimaryWeapon = Singleton<WeaponManager>.GetInstance().GetSelectedWeapon(true).weaponID;
        string SecondWeapon = Singleton<WeaponManager>.GetInstance().GetSelectedWeapon(false).weaponID;

        SetWeapon(PrimaryWeapon, true);
        SetWeapon(SecondWeapon, false);
    }

    public void SetCharacter(string characterID)
    {
        Hashtable hash = new Hashtable();
        hash.Add(PropertiesKeys.CharacterID, characterID);
        // Only the given key is written; other player properties keep their values.
        PhotonNetwork.player.SetCustomProperties(hash, null, false);
    }

    public void SetWeapon(string weaponName, bool isPrimary)
    {
        Hashtable hash = new Hashtable();
        string key = isPrimary ? PropertiesKeys.PrimaryWeapon : PropertiesKeys.SecondaryWeapon;
        hash.Add(key, weaponName);
        PhotonNetwork.player.SetCustomProperties(hash, null, false);
    }
    #endregion

    #region Social
    public void FindFriends(Action<int> methodWhenDone)
    {
        //retrive a list of friends from facebook/our friendsites
        string[] friends = Singleton<SocialManager>.GetInstance().getAllFriendsArray();

        // With no friends to query, the callback gets 0 at once and no network request is made.
        if (friends == null || friends.Length < 1)
        {
            //friend does not exist/queryable
            methodWhenDone(0);
        }
        else
        {
            //find any friends
            friendListSearchMethod = methodWhenDone;
            PhotonNetwork.FindFriends(friends);
        }
    }
    #endregion

    #region Photon.MonoBehaviour

    #region Connection
    public override void OnConnectedToPhoton()
    {
        base.OnConnectedToPhoton();
        // Resetting PendingRegion to -1 means a later disconnect is reported as a lost connection
        // unless a region change or logout sets it again.
        FirstConnectionMade = true;
        PendingRegion = -1;
    }

    public override void OnLeftRoom()
    {
        if (!UserManager.isGuestAccount)
        {
            Singleton<SocialManager>.GetInstance().SetSynchState(true);
        }

        Debug.Log("Left Room");
    }

    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        // Only the first array element is checked, as a string, to choose the message box text.
        var errorCode = codeAndMsg[0].ToString();

        if (errorCode == "32766")
        {
            //Game already exists
            Singleton<PageManager>.GetInstance().OpenMessageBox("Match name already exist, try a different Match name");
        }
        else
        {
            Singleton<PageManager>.GetInstance().OpenMessageBox("Creating Match Failed");
        }
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        var errorCode = codeAndMsg[0].ToString();

        if (gameChangeEvent != null)
        {
            gameChangeEvent(PhotonNetworkManager.CloudGameState.OnJoinFail.GetHashCode());
        }
        // The second array element is logged.
        Debug.Log(codeAndMsg[1]);
        if (errorCode == "32765")
        {
            //Game is full
            Singleton<PageManager>.GetInstance().OpenMessageBox("Game is full!");
        }
        else
        {
            //Game does not exist
            Singleton<PageManager>.GetInstance().OpenMessageBox("Game does not exist");
        }
    }

    public override void OnCreatedRoom()
    {
    }

    public override void OnJoinedLobby()
    {
        // Both events fire on every lobby join, including the first connection and a return from a
        // room, not only after a region change.
        if (messageEvent != null)
            messageEvent.Invoke((int)MessageEvent.ConnectSucess);
        if (cloudChangeEvent != null)
        {
            //Connected from a server change
            cloudChangeEvent.Invoke((int)CloudChangeState.OnServerChangeEnd);
        }

        PhotonNetwork.sendRate = Singleton<GameSettingsManager>.GetInstance().gameSettings.clientSendRate;
        isConnected = true;

        // Baseline match stats: kills, deaths and team as bytes, score as an int, and health as
        // PropertiesKeys.PlayerHealth, which at 150 fits in a byte.
        Hashtable setPlayerProperties = new Hashtable();
        setPlayerProperties.Add(PropertiesKeys.playerKills, (byte)0);
        setPlayerProperties.Add(PropertiesKeys.playerDeaths, (byte)0);
        setPlayerProperties.Add(PropertiesKeys.playerScore, 0);
        setPlayerProperties.Add(PropertiesKeys.playerHealth, (byte)PropertiesKeys.PlayerHealth);
        setPlayerProperties.Add(PropertiesKeys.playerTeam, (byte)0);

        Debug.Log("Connected to photon!");

        PhotonNetwork.player.SetCustomProperties(setPlayerProperties, null, false);
        initializePlayerData();
    }

    public override void OnLeftLobby()
    {
    }

    public override void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        // All three failure callbacks report through messageEvent and
        // NetworkConnector.LostConnection.
        if (messageEvent != null)
            messageEvent.Invoke((int)MessageEvent.ConnectionFail);

        Singleton<NetworkConnector>.GetInstance().LostConnection();
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        isConnected = false;

        if (messageEvent != null)
            messageEvent.Invoke((int)MessageEvent.ConnectionFail);

        Singleton<NetworkConnector>.GetInstance().LostConnection();
    }

    public override void OnDisconnectedFromPhoton()
    {
        base.OnDisconnectedFromPhoton();
        isConnected = false;

        // -1 is a normal disconnect and is reported as lost. A value of 0 or more reconnects to
        // the parked region. -2 after Logout only clears isConnected.
        if (PendingRegion == -1)
        {
            //when not changing server
            Debug.Log("Disconnect from cloud!");
            Singleton<NetworkConnector>.GetInstance().LostConnection();
        }
        else if (PendingRegion >= 0)
        {
            //Changing server
            Debug.Log("Changing server!");
            ChangeServerCloud((CloudRegionCode)PendingRegion);
        }
    }

    public override void OnReceivedRoomListUpdate()
    {
    }
    #endregion

    public override void OnJoinedRoom()
    {
        // In testing mode the room is joined without resetting stats, loading the loadout,
        // changing social sync or changing scene.
        if (Singleton<RougeGameManager>.GetInstance().isTesting)
        {
            return;
        }

        PhotonNetwork.sendRate = Singleton<GameSettingsManager>.GetInstance().gameSettings.clientSendRate;

        // Same baseline as OnJoinedLobby, so each match starts with zeroed stats and full health.
        Hashtable setPlayerProperties = new Hashtable();
        setPlayerProperties.Add(PropertiesKeys.playerKills, (byte)0);
        setPlayerProperties.Add(PropertiesKeys.playerDeaths, (byte)0);
        setPlayerProperties.Add(PropertiesKeys.playerScore, 0);
        setPlayerProperties.Add(PropertiesKeys.playerHealth, (byte)PropertiesKeys.PlayerHealth);
        setPlayerProperties.Add(PropertiesKeys.playerTeam, (byte)0);

        PhotonNetwork.player.SetCustomProperties(setPlayerProperties, null, false);
        initializePlayerData();
        Debug.Log("Joined Room");

        // Social sync is off for non-guests while in a room, and OnLeftRoom turns it back on.
        if (!UserManager.isGuestAccount)
        {
            Singleton<SocialManager>.GetInstance().SetSynchState(false);
        }

        if (!Singleton<RougeGameManager>.GetInstance().isTesting)
        {
            StartCoroutine(MoveToGameScene());
        }
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        var errorCode = codeAndMsg[0].ToString();

        if (gameChangeEvent != null)
        {
            gameChangeEvent(PhotonNetworkManager.CloudGameState.OnRandomJoinFail.GetHashCode());
        }

        // The room size comes from settings for the cached mode. The name appends an int from
        // Random.Range(0, 200), so 0 to 199: a nickname Ace might give "Ace's Game57".
        int playerMax = Singleton<GameSettingsManager>.GetInstance().getMatchMaxPlayers((RougeGameManager.GameMode)matchData.mode);
        Debug.Log("Map name: " + matchData.mapName);
        CreateRoom(matchData.mode, playerMax, PhotonNetwork.player.NickName.ToString() + "'s Game" + UnityEngine.Random.Range(0, 200), matchData.mapName);
    }

    public override void OnConnectedToMaster()
    {
    }

    public override void OnPhotonMaxCccuReached()
    {
        // Treated like a connection failure: the flag is cleared, messageEvent reports failure and
        // NetworkConnector is told the connection was lost.
        Singleton<PageManager>.GetInstance().OpenMessageBox("Server at max capacity, Try again later or contact developer");
        isConnected = false;

        if (messageEvent != null)
            messageEvent.Invoke((int)MessageEvent.ConnectionFail);

        Singleton<NetworkConnector>.GetInstance().LostConnection();
    }

    public override void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
    {
    }

    public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
    }

    public override void OnUpdatedFriendList()
    {
        // Counts friends reported online, hands the count to the stored callback, then clears it
        // so that a later update cannot reuse it.
        int countOnline = PhotonNetwork.Friends.Where(m => m.IsOnline).Count();
        friendListSearchMethod(countOnline);
        friendListSearchMethod = null;
    }
    #endregion
}
