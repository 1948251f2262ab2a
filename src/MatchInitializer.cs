/*
 * Starts a match scene by turning on the global UI and then, unless doSpawn is off, choosing one
 * of two start paths. When a game manager exists, testing is off and Photon is already connected
 * and ready, it shows the fade screen and, after optional preloading, passes control to
 * MatchNetworkManager. In every other case it hides the fade, connects to Photon itself and lets
 * the Photon callbacks finish the job: joining the lobby creates a room, and joining the room
 * spawns the player. Player transforms passed to RegisterPlayer are collected in allPlayers.
 */
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

using Unbounded;

public class MatchInitializer : NetworkSingleton<MatchInitializer>
{
    #region editor
#pragma warning disable
    /// <summary>
    /// Cast to int to become the room's mode value; it also picks which max-player setting
    /// OnJoinedLobby reads.
    /// </summary>
    public RougeGameManager.GameMode gameMode;
    /// <summary>
    /// Candidate spawn locations; one is picked at random per spawn, so the list must not be empty.
    /// </summary>
    public List<Transform> spawnPoints;
    public GameObject playerGO;
    public NetworkPlayer networkPlayer;
    public PlayerController playerController;
    [Space(5)]
    public string PhotonDebug;
    public string playerPrefab;
    [Space(5)]
    public List<Transform> allPlayers;
    [Space(10)]
    public GameObject UIGameObject;
    public GameObject fadeComponentGo;
#pragma warning restore
    #endregion
    public bool doSpawn = true;

    public int sendRateSerialization = 10;
    void Awake()
    {

        instance = this;

        // Reset here so RegisterPlayer calls made during scene start always have a list to add to.
        allPlayers = new List<Transform>();
    }

    void Start()
    {
        #region activate global UI
        if (UIGameObject && !UIGameObject.activeInHierarchy)
        {
            UIGameObject.SetActive(true);
        }
        #endregion
        #region cancel if not spawning
        if (!doSpawn)
        {
            return;
        }
        #endregion
        #region setFade out component
#pragma warning disable
        if (RougeGameManager.GetInstance() && !RougeGameManager.GetInstance().isTesting && PhotonNetwork.connectedAndReady)
        {
            // An assigned but inactive fade object is switched on; a missing or already-active one
            // is replaced by the PageManager's fade component.
            if (fadeComponentGo && !fadeComponentGo.activeInHierarchy)
            {
                fadeComponentGo.SetActive(true);
            }
            else
            {
                fadeComponentGo = PageManager.GetInstance().screenFadeComponent.gameObject;
                fadeComponentGo.SetActive(true);

            }
#pragma warning restore 
            // Any exception from the preloader falls back to starting after 0.25 s, so a broken
            // preload never stops the match from beginning.
            try
            {
                // The preLoad preference defaults to 1, so preloading runs unless it was
                // explicitly set to another value.
                if (PlayerPrefs.GetInt("preLoad", 1) == 1)
                {
                    PreloaderManager.GetInstance().PreloadGameObjects(StartGame);
                }
                else
                {
                    // Invoke looks the method up by name, so renaming StartGame would silently
                    // break this delayed start.
                    Invoke("StartGame", .25f);
                }
            }
            catch
            {
                Debug.Log("Something went wrong with preloading gameobjects");
                Invoke("StartGame", .25f);
            }
        }

        else
        {

            if (fadeComponentGo && fadeComponentGo.activeInHierarchy)
            {
                fadeComponentGo.SetActive(false);
            }
            else
            {
                try
                {
                    fadeComponentGo = PageManager.GetInstance().screenFadeComponent.gameObject;
                    fadeComponentGo.SetActive(false);
                }
                catch
                {

                    Debug.Log("Fade Component is disabled");
                }

            }
            try
            {
                if (PlayerPrefs.GetInt("preLoad", 1) == 1)
                {
                    PreloaderManager.GetInstance().PreloadGameObjects(StartTestGame);
                }
                else
                {
                    Invoke("StartTestGame", .25f);
                }
            }
            catch
            {
                Debug.Log("Something went wrong with preloading gameobjects");
                Invoke("StartTestGame", .25f);
            }

        }
        #endregion
    }
    /// <summary>
    /// Test path: Photon is not ready yet, so this method connects, and OnJoinedLobby and
    /// OnJoinedRoom carry the flow on to spawning.
    /// </summary>
    void StartTestGame()
    {

        Debug.Log("Starting test game");
        if (fadeComponentGo)
        {
            fadeComponentGo.SetActive(false);
        }
        Connect();
        Application.targetFrameRate = 60;
    }

    void StartGame()
    {
        MatchNetworkManager.GetInstance().StartGame();
    }

    void Update()
    {

    }

    /// <summary>
    /// Called by spawned players so the match can track every player transform.
    /// </summary>
    public void RegisterPlayer(Transform _t)
    {
        allPlayers.Add(_t);

    }

    void Connect()
    {

        // Random.Range with int arguments excludes the upper bound, giving names from
        // localPlayer100 to localPlayer799.
        PhotonNetwork.playerName = "localPlayer" + Random.Range(100, 800);
        // The device identifier is passed as the version string, so only clients that pass the
        // same string are matched together.
        PhotonNetwork.ConnectUsingSettings(SystemInfo.deviceUniqueIdentifier);
    }

    public override void OnJoinedLobby()
    {
        // Used when the settings lookup throws, for example in a test scene that has no
        // GameSettingsManager.
        int maxUser = 10;
        try
        {
            maxUser = gameMode == RougeGameManager.GameMode.FreeForAll ? GameSettingsManager.GetInstance().gameModeSettings.freeForAllMatchSettings.MaxPlayer : GameSettingsManager.GetInstance().gameModeSettings.teamDeathMatchSettings.MaxPlayer;
        }catch {
            Debug.Log("No Settings manager, probably in testMode");
        }

        PhotonNetworkManager.GetInstance().CreateRoom((int)gameMode, maxUser, "myRoom", "thisMap");
    }


    public override void OnConnectedToMaster()
    {
    }

    public override void OnJoinedRoom()
    {
        if (!doSpawn)
        {
            return;
        }
        NetSpawnPlayer();

    }

    /// <summary>
    /// Spawns the local player through Photon so remote clients get a copy. Only the spawn point's
    /// yaw is kept, so the player stands upright whatever the point's tilt.
    /// </summary>
    public void NetSpawnPlayer()
    {
        Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];



        Quaternion rotation = Quaternion.Euler(0, spawnPoint.eulerAngles.y, 0);
        playerGO = PhotonNetwork.Instantiate(playerPrefab, spawnPoint.position, rotation, 0);

        networkPlayer = playerGO.GetComponent<NetworkPlayer>();
        networkPlayer.InitializeNetworkPlayer(Team.Free);
        

    }

    /// <summary>
    /// Local, non-networked spawn that clones whatever playerGO currently holds, then stores the
    /// clone's NetworkPlayer and PlayerController.
    /// </summary>
    public NetworkPlayer SpawnPlayer()
    {
        Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];
        Quaternion rotation = Quaternion.Euler(0, spawnPoint.eulerAngles.y, 0);
        GameObject go = Instantiate(playerGO, spawnPoint.position, rotation);
        networkPlayer = go.GetComponent<NetworkPlayer>();
        networkPlayer.InitializeNetworkPlayer(Team.Free);
        playerController = go.GetComponent<PlayerController>();
        return networkPlayer;
    }
}
