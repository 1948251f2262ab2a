using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.Advertisements;
using Sirenix.OdinInspector;

/// <summary>
/// Persistent singleton that routes login, guest play and logout, sends scene changes through the
/// loader scene and checks the game version. DontDestroyOnLoad keeps it alive across scene loads.
/// </summary>
public class RougeGameManager : Singleton<RougeGameManager>
{
    public enum SaveType
    {
        //autosave and doesnt care if it fails, ex. user adding friend, setting settings
        Urgent,
        //an important save that happens after somekind of change, ex. user leveling up their weapon, leveling up a character, finishing a level
        Normal,
        //saved at once instead of after the short delay
        Immediate
    }

    public enum GameMode
    {
        /// <summary>
        /// Everyone versus eachother
        /// </summary>
        FreeForAll,

        /// <summary>
        /// Two teams that play against eachother
        /// </summary>
        TeamDeathMatch,
        /// <summary>
        /// Two teams where a team can capture a point to change the score for the round.
        /// </summary>
        CapturePoint
    }

    public enum GameScenes
    {
        /// <summary>
        /// The scene that plays a video before the main menu
        /// </summary>
        GameLoad,
        /// <summary>
        /// Tutorial level that player will play after registering
        /// </summary>
        TutorialScene,
        /// <summary>
        /// GameScenes values are cast to int and used as build indices, so the order of this enum
        /// must match the scene order in Build Settings.
        /// </summary>
        ConnectionScene,
        SceneLoader,
        MainMenu,
        StatsMenu,
        DesertMap,
        SnowMap,
        Slum
    }

    static public bool isGuest = false;


    public GameSettingsManager gameSettings;

    public delegate void voidEvent();
    static public event voidEvent onConnectionSuccess;
    public bool lostConnection { get; private set; }

    #region Data
    public List<Vector2> resolutionDatas { get; private set; }

    /// <summary>
    /// This contains of all the information that communitcates to the Scene Loader Scene
    /// </summary>
    public SceneLoaderData sceneLoaderData { get; private set; }

    /// <summary>
    /// This is the signal to the game whether the game is the depreciated version which is the current version being used by the user
    /// </summary>
    public bool depreciatedversion { get; private set; }

    public GameTitleData gameTitleData { get; private set; }

    // Custom target update rate
    public float fixedTimeStep = 0.3f;

    #endregion

    // Encapsulate access to the gameVersion
    public string GameVersion = "Alpha_V1";

    private bool Connected = false;

    private List<UnityEngine.Object> allResourceRequest;

    /// <summary>
    /// This is true as default and puts Photon into offline mode, so nothing is replicated.
    /// </summary>
    public bool isTesting = true;
    /// <summary>
    /// if False, PlayFab is skipped and the game connects straight to photon
    /// </summary>
    public bool loadPlayFab = true;

    public bool fromMenu = true;

    public bool useLogger = true;

    protected override void SingletonAwake()
    {

        Connected = false;
        allResourceRequest = new List<UnityEngine.Object>();
        resolutionDatas = new List<Vector2>();
        // resolutionDatas was just created empty, so this always runs and the first entry is
        // always the current screen resolution.
        if (resolutionDatas.Count < 1)
        {
            resolutionDatas.Add(new Vector2(Screen.currentResolution.width, Screen.currentResolution.height));
        }
        sceneLoaderData = new SceneLoaderData();
        // Photon's offline mode is taken from isTesting once, here. shouldReplicate reads the
        // field live.
        PhotonNetwork.offlineMode = isTesting;
        GameObject.DontDestroyOnLoad(this);
    }

    /// <summary>
    /// offset counts back from the end of Screen.resolutions, so 1 picks the last entry. An offset
    /// of 0 or one past the length is out of range; it is caught and only logged.
    /// </summary>
    void AddResolution(int offset)
    {
        Resolution[] resolutions = Screen.resolutions;
        try
        {
            resolutionDatas.Add(new Vector2(resolutions[resolutions.Length - offset].width, resolutions[resolutions.Length - offset].height));
        }
        catch
        {
            Debug.Log("Failed to add resolution");
        }
    }


    void Start()
    {
        // Turning this off silences every Debug call in the app, including the ones in this file.
        Debug.unityLogger.logEnabled = useLogger;
        if (fromMenu) InitializeConnection();
        QualitySettings.vSyncCount = 1;
        // With the default of 0.3 seconds, physics steps run about 3.3 times per second.
        SetFixedTimeStep();
        Physics.autoSyncTransforms = false;
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    /// <summary>
    /// Checks whether or not this game is allowed to replicate to others. If the game is in testing, this will return false.
    /// </summary>
    /// <returns></returns>
    static public bool shouldReplicate()
    {
        return !instance.isTesting;
    }

    #region Connectors
    [Button]
    public void InitializeConnection()
    {
        // The login saved under "PlayerPrefsUser" (an id linked to the account) logs straight in to
        // PlayFab. Without it the game falls back to guest play.
        if (loadPlayFab)
        {
            if (PlayerPrefs.HasKey("PlayerPrefsUser"))
            {
                PlayerPrefsUser user = JsonUtility.FromJson<PlayerPrefsUser>(PlayerPrefs.GetString("PlayerPrefsUser"));
                NetworkConnector.GetInstance().ConnectToPlayfabWithSavedID(user.username, user.savedID);
                isGuest = false;
                UserManager.GetInstance().SetAsGuest(false);
            }
            else
            {
                InitializeGuestConnection();
            }
        }
        else
        {
            isGuest = true;
            UserManager.GetInstance().SetAsGuest(true);
            PhotonNetworkManager.GetInstance().ConnectToPhoton();
        }
    }

    public void InitializeConnection(String username, String password)
    {
        NetworkConnector.GetInstance().ConnectToPlayfab(username, password);
        isGuest = false;
        UserManager.GetInstance().SetAsGuest(false);
    }

    public void InitializeNewConnection(String username, String password)
    {
        NetworkConnector.GetInstance().RegisterNewAccount(username, password);
        isGuest = false;
        UserManager.GetInstance().SetAsGuest(false);
    }

    public void InitializeGuestConnection()
    {
        isGuest = true;
        UserManager.GetInstance().SetAsGuest(true);
        NetworkConnector.GetInstance().PlayAsGuest();
    }

    /// <summary>
    /// Called when the connection is lost to photon
    /// </summary>
    public void ConnectionLost()
    {
        // Only a drop from an established connection sends the player to the connection scene. A
        // failure before the first success just leaves the flag false.
        if (Connected)
        {
            lostConnection = true;
            SceneManager.LoadScene((int)GameScenes.ConnectionScene);
        }
        Connected = false;
    }

    /// <summary>
    /// Called by photon manager to connect
    /// </summary>
    public void ConnectionSuccess()
    {
        Connected = true;
        lostConnection = false;
        // When fromMenu is true this returns before the main menu load and before
        // onConnectionSuccess is raised, so subscribers only hear about connections made outside
        // the menu.
        if (fromMenu) return;
        LoadLevel_Async(GameScenes.MainMenu);

        if (onConnectionSuccess != null) onConnectionSuccess();
    }

    /// <summary>
    /// logs out flushes all the data and removes user from network before loading the network scene
    /// </summary>
    public void Logout()
    {
        // Managers are torn down and the connection scene is loaded only while connected. Either
        // way Connected ends up false.
        if (Connected)
        {
            lostConnection = false;
            PhotonNetworkManager.GetInstance().Logout();
            WeaponManager.GetInstance().Logout();
            CharacterManager.GetInstance().Logout();
            UserManager.GetInstance().Logout();
            SocialManager.GetInstance().Logout();
            // The scene is loaded after every manager has logged out, so the connection scene
            // starts with cleared user and social data.
            SceneManager.LoadScene((int)GameScenes.ConnectionScene);
        }
        Connected = false;
    }
    #endregion

    #region Load Level methods
    /// <summary>
    /// Loads a scene from the scene loader
    /// </summary>
    /// <param name="level"></param>
    public void LoadLevel(int level, bool waitForPlayerInput = true)
    {
        // Only records the target in sceneLoaderData and opens the SceneLoader scene. The loader
        // scene reads this data; the target is not loaded here.
        sceneLoaderData.levelIndex = level;
        sceneLoaderData.waitForPlayerInput = waitForPlayerInput;
        SceneManager.LoadScene((int)GameScenes.SceneLoader);
    }

    public void LoadLevel_Async(GameScenes level, bool waitForPlayerInput = false)
    {
        // Same hand-off as LoadLevel(int), but it does not wait for player input by default.
        sceneLoaderData.levelIndex = (int)level;
        sceneLoaderData.waitForPlayerInput = waitForPlayerInput;
        SceneManager.LoadScene((int)GameScenes.SceneLoader);
    }

    /// <summary>
    /// Loads a scene from the scene library
    /// </summary>
    /// <param name="level"></param>
    public void LoadLevel(GameScenes level)
    {
        // Loads the scene directly, without the loader screen.
        SceneManager.LoadScene((int)level);
    }
    #endregion

    #region Saving

    public void Save(UserDataType keyToSave, SaveType saveType = SaveType.Normal)
    {
        NetworkConnector.GetInstance().SaveUserData(keyToSave, saveType);
    }
    #endregion

    #region Title data
    /// <summary>
    /// Returns 1 when GameVersion is listed, -1 when "CLOSED" is listed and 0 otherwise; an empty
    /// list gives 0. The last matching entry wins: ["Alpha_V1", "CLOSED"] gives -1, while
    /// ["CLOSED", "Alpha_V1"] gives 1. The title data is stored whatever the result.
    /// </summary>
    public int LoadGameTitleData(GameTitleData _gameTitleData, List<string> correctGameVersions)
    {
        int foundVersion = 0;
        for (int i = 0; i < correctGameVersions.Count; i++)
        {
            if (correctGameVersions[i].Equals(GameVersion))
            {
                foundVersion = 1;
            }

            if(correctGameVersions[i].Equals("CLOSED"))
            {
                foundVersion = -1;
            }
        }

        if(foundVersion == 1)
        {
            Debug.Log("Found version!");
        }

        if(foundVersion == -1)
        {
            Debug.Log("Beta is closed!");
        }

        gameTitleData = _gameTitleData;
        return foundVersion;
    }

    /// <summary>
    /// Editor button that writes nothing. It only logs the JSON of the settings and of a version
    /// list holding "Alpha_V1.01" and the current GameVersion.
    /// </summary>
    [Button( ButtonSizes.Small)]
    public void CreatePartTitleData()
    {
        List<string> correctGameVersions = new List<string>();
        correctGameVersions.Add("Alpha_V1.01");
        correctGameVersions.Add(GameVersion);
        string json = JsonUtility.ToJson(gameSettings.gameSetting);
        Debug.Log(json);

        json = JsonUtility.ToJson(new GameVersions() { correctGameVersions = correctGameVersions });
        Debug.Log(json);
    }
    #endregion

    #region Resolutions
    public void SetFixedTimeStep()
    {
        Time.fixedDeltaTime = fixedTimeStep;
    }
    #endregion

    #region External website redirect

    /// <summary>
    /// Open the link whitelisted to the Twitter account of the game developer. Not optimized for web browsers.
    /// </summary>
    static public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.example/studio");
    }

    /// <summary>
    /// Open the link whitelisted to the Facebook account of the game developer. Not optimized for web browsers.
    /// </summary>
    static public void OpenFacebook()
    {
        Application.OpenURL("https://facebook.example/studio");
    }

    /// <summary>
    /// Open the link whitelisted to the Youtube channel of the game developer. Not optimized for web browsers.
    /// </summary>
    static public void OpenYoutube()
    {
        Application.OpenURL("https://youtube.example/studio");
    }

    /// <summary>
    /// Open the link whitelisted to the Instagram account of the game developer. Not optimized for web browsers.
    /// </summary>
    static public void OpenInstagram()
    {
        Application.OpenURL("https://instagram.example/studio");
    }

    #endregion

    /// <summary>
    /// Need to call clear after loading a new scene
    /// </summary>
    /// <param name="assetToAdd"></param>
    public void AddResourceRequest(UnityEngine.Object assetToAdd)
    {
    }

    public void ClearAllResourceRequest()
    {
        // Returns early when nothing is tracked. Otherwise each asset is unloaded before the list
        // is emptied.
        if (allResourceRequest == null || allResourceRequest.Count == 0) return;
        for (int i = 0; i < allResourceRequest.Count; i++)
        {
            Resources.UnloadAsset(allResourceRequest[i]);
            allResourceRequest[i] = null;
        }
        allResourceRequest.Clear();
    }
}
