using UnityEngine;

/// <summary>
/// Add Properties Keys Here
/// </summary>
public class PropertiesKeys
{
    #region GameState properties
    /// <summary>
    /// Game Mode: 
    /// Mode Type: Byte
    /// </summary>
    public const string GameMode = "GameMode";
    public const string RoomState = "RoomState";
    public const string GameSetup = "GameSetup";
    public const string SceneName = "LevelName";
    public const string SceneID = "LevelID";
    #endregion

    #region CTF properties
    /// <summary>
    /// Team 1 Score
    /// </summary>
    public const string RedScore = "RedScore";
    /// <summary>
    /// Team 2 Score
    /// </summary>
    public const string BlueScore = "BlueScore";
    /// <summary>
    /// Team that has won: Check to see if game has ended
    /// -1: Game not started/ not finished
    /// 0: Red Team (Player 1)
    /// 1: Blue Team (Player 2)
    /// </summary>
    public const string WinningTeam = "WinningTeam"; //0, 1

    /// <summary>
    /// Maximum points to collect before win
    /// </summary>
    public const string MaxScore = "MaxScore";
    #endregion

    #region FFA & TMD
    /// <summary>
    /// GetServerTime when game started (ie first kills)
    /// </summary>
    public const string GameStartTime = "GameStart";
    public const string Ping = "MyPing";

    /// <summary>
    /// Triggerwhen game is over, so that it knows what when to proceed to the next match
    /// It is the GetServerTime in milisecond when a RPC call on the next scene is called.
    /// </summary>
    public const string NextScene = "NextScene";
    public const string NextMatchTime = "NextMatchTime";
    public const string SetupMatch = "SetupMatch";
    #endregion

    #region Play Properties (player's info) - change on player's spawn
    /// <summary>
    /// The ID of the player who has the most kills in the game
    /// </summary>
    public const string topPlayer = "topPlayer";
    /// <summary>
    /// The most kills in the game
    /// </summary>
    public const string topPlayerScore = "topPlayerScore";
    /// <summary>
    /// Team the player is in, as the byte of Unbounded.Team (0 none, 1 red, 2 blue, 3 free)
    /// Changes on player's spawn
    /// </summary>
    public const string playerTeam = "Team";
    /// <summary>
    /// Player Health, changes on Event
    /// </summary>
    public const string playerHealth = "PlayerHP";

    public const string playerKills = "Kills";
    public const string playerDeaths = "Deaths";
    /// <summary>
    /// Calculated score
    /// </summary>
    public const string playerScore = "Score";


    public const string PlayFab_ID = "PlayFabID";
    public const string PlayerLevel = "PlayerLevel";


    #region Player Loadout
    public const string initKey = "Init";
    public const string CharacterID = "CharacterID";
    public const string PrimaryWeapon = "PrimaryWeapon";
    public const string SecondaryWeapon = "SecondaryWeapon";
    #endregion
    #endregion

    public const int PlayerHealth = 150;
}
