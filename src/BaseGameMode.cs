using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Unbounded;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Base of the game modes that sit under MatchNetworkManager's mode holder. MatchNetworkManager drives the match
/// (room setup, teams, kills, events); the mode keeps the rules: the room properties it needs, the teams, the score
/// a kill gives, the clock and the end of the game. Once the local player is in the game the mode runs
/// <see cref="ModeUpdate"/> every frame until the game ends, and the master ends the game when time runs out.
/// </summary>
public abstract class BaseGameMode : Photon.PunBehaviour
{
    [Header("Mode")]
    public RougeGameManager.GameMode gameMode;

    /// <summary>Scene parts that live only with this mode (components implementing ModeDependent).</summary>
    public List<MonoBehaviour> modeDependents = new List<MonoBehaviour>();

    [Space(5)]
    [Header("Match")]
    public int MatchLength;
    public int MaxScore;
    public int ownerScore;
    public int otherScore;

    protected MatchNetworkManager matchNetworkManager;

    protected bool isInitialized;

    /// <summary>True once the local player has joined the game of this match.</summary>
    protected bool startedMatch;

    /// <summary>True once the game-over event of this match has arrived.</summary>
    protected bool gameEnded;

    protected float matchStartTime;

    bool timeEnded;

    protected bool _isMasterClient
    {
        get
        {
            return PhotonNetwork.isMasterClient;
        }
    }

    /// <summary>
    /// Seconds left in the match, counted down from MatchLength since the match's start time.
    /// </summary>
    public int GameTime
    {
        get
        {
            return Mathf.Max(0, MatchLength - ((int)PhotonNetwork.time - (int)matchStartTime));
        }
    }

    void Update()
    {
        if (!isInitialized || !startedMatch || gameEnded || matchNetworkManager.isMatchOver())
        {
            return;
        }

        ModeUpdate();

        if (_isMasterClient && !timeEnded && GameTime <= 0)
        {
            timeEnded = true;
            Debug.Log(gameMode + ": time is up");
            TimeEndGame();
        }
    }

    #region Called by MatchNetworkManager
    public void Initialize(MatchNetworkManager _matchNetworkManager)
    {
        matchNetworkManager = _matchNetworkManager;
        isInitialized = true;

        for (int i = 0; i < modeDependents.Count; i++)
        {
            ModeDependent dependent = modeDependents[i] as ModeDependent;
            if (dependent != null)
            {
                dependent.Initialize();
            }
        }
    }

    /// <summary>
    /// This mode is not the room's mode: its scene parts and the mode itself go.
    /// </summary>
    public void DestroyMode()
    {
        for (int i = 0; i < modeDependents.Count; i++)
        {
            ModeDependent dependent = modeDependents[i] as ModeDependent;
            if (dependent != null)
            {
                dependent.DestroyMode();
            }
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// On the master: writes the mode's room properties (scores, "GameSetup", "GameStart") into the room.
    /// </summary>
    public void InitializeMatch()
    {
        if (!PhotonNetwork.isMasterClient)
        {
            return;
        }
        PhotonNetwork.room.SetCustomProperties(SetupPhotonRoomProperties());
    }

    /// <summary>
    /// On the master, once the room shows the mode's setup: a new match starts with the end flags cleared.
    /// </summary>
    public void InitilizeSetup()
    {
        gameEnded = false;
        timeEnded = false;
        Debug.Log(gameMode + " is set up");
    }

    /// <summary>
    /// The local player has its team: the mode starts on this client and the player enters the game and spawns.
    /// </summary>
    public void StartLocalGame()
    {
        LocalStart();
        startedMatch = true;
        matchNetworkManager.SetupComplete();
    }

    public void RecieveEvent_FromMatch(byte eventCode, byte[] content)
    {
        RecieveEvent(eventCode, content);
    }

    public void RecieveEvent_FromMatch(byte eventCode, int[] content)
    {
        RecieveEvent(eventCode, content);
    }

    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        OnMasterClientSwitch(newMasterClient);
    }
    #endregion

    #region Mode rules (overridden by the modes)
    protected virtual Hashtable SetupPhotonRoomProperties()
    {
        return new Hashtable()
        {
            { "GameSetup", true },
            { "GameStart", PhotonNetwork.time }
        };
    }

    /// <summary>
    /// Every client, when the match starts: the start time the clock counts from, and a fresh game.
    /// </summary>
    public virtual void SetupGame(float _matchStartTime)
    {
        matchStartTime = _matchStartTime;
        gameEnded = false;
        startedMatch = false;
        timeEnded = false;
    }

    protected virtual void LocalStart()
    {
    }

    public virtual Team SelectTeam(int playerID)
    {
        return Team.Free;
    }

    /// <summary>
    /// The player properties a kill changes: one more kill for the killer, one more death for the victim.
    /// The modes add the score.
    /// </summary>
    public virtual RegisterKillData RegisterKill(PhotonPlayer killer, PhotonPlayer victim, bool headShot)
    {
        var killData = new RegisterKillData();
        killData.killerHash.Add("Kills", (byte)(getByteProperty(killer, "Kills") + 1));
        killData.deadPlayerHash.Add("Deaths", (byte)(getByteProperty(victim, "Deaths") + 1));
        return killData;
    }

    public virtual void GameModeKillHandler(PhotonPlayer killer, PhotonPlayer victim)
    {
    }

    public virtual void TimeEndGame()
    {
    }

    public virtual void ModeUpdate()
    {
    }

    public virtual void RecieveEvent(byte eventCode, byte[] content = null)
    {
    }

    public virtual void RecieveEvent(byte eventCode, int[] content = null)
    {
    }

    public virtual void RoomPropertiesChanged(Hashtable propertiesThatChanged)
    {
    }

    /// <summary>
    /// -1 while the game runs, otherwise the winning team (as int). A mode without a score limit never ends by score.
    /// </summary>
    protected virtual int isGameOver(bool force = false)
    {
        return force ? (int)Team.None : -1;
    }

    public virtual void OnMasterClientSwitch(PhotonPlayer newMasterClient)
    {
    }
    #endregion

    #region Helpers
    protected void SendEvent(byte eventCode, byte[] content)
    {
        matchNetworkManager.SendEvent(eventCode, content);
    }

    protected void SendEvent(byte eventCode, int[] content)
    {
        matchNetworkManager.SendEvent(eventCode, content);
    }

    protected bool isKeyInHash(Hashtable hash, params string[] allKey)
    {
        for (int i = 0; i < allKey.Length; i++)
        {
            if (hash.ContainsKey(allKey[i]))
            {
                return true;
            }
        }
        return false;
    }

    static int getByteProperty(PhotonPlayer player, string key)
    {
        object value;
        if (player.CustomProperties.TryGetValue(key, out value) && value is byte)
        {
            return (byte)value;
        }
        return 0;
    }
    #endregion
}
