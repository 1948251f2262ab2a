using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Unbounded;

/// <summary>
/// The root of a player in a match (the prefab MatchNetworkManager instantiates through Photon). It registers the
/// player with MatchNetworkManager, sets up the controller, the character model's hitboxes and trigger, the damage
/// receiver and the weapons for the owner or for a remote copy, and carries the player's death and revival to
/// every copy. The owner reports its death and the kill (AddDeath here, RegisterKill on the master, AddKill and
/// assists on the other players) and respawns through MatchNetworkManager.SpawnPlayer.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class NetworkPlayer : MonoBehaviour
{
    public Transform myTransform { get; private set; }

    public PhotonView myPhotonView { get; private set; }

    public Team myTeam { get; private set; }

    /// <summary>This copy belongs to the local player.</summary>
    public bool isLocal { get; private set; }

    public bool hasInit { get; private set; }

    public bool isDead { get; private set; }

    /// <summary>The player is out of play without being dead: not set up yet.</summary>
    public bool isDisabled { get; private set; }

    /// <summary>Weapon in hand: 0 primary, 1 secondary.</summary>
    public int WeaponIndex
    {
        get
        {
            return playerInventory.currentWeaponIndex;
        }
    }

    public PhotonPlayer owner
    {
        get
        {
            return myPhotonView.owner;
        }
    }

    PlayerController playerController;
    PlayerInventory playerInventory;
    DamageReceiver damageReceiver;
    bool registered;

    void Awake()
    {
        myTransform = transform;
        myPhotonView = GetComponent<PhotonView>();
        playerController = GetComponent<PlayerController>();
        playerInventory = GetComponent<PlayerInventory>();
        damageReceiver = GetComponent<DamageReceiver>();
        isDisabled = true;
    }

    void Start()
    {
        // A copy of another player: the match initializes it with that player's team.
        if (!myPhotonView.isMine)
        {
            RegisterWithMatch(false);
        }
    }

    void OnDestroy()
    {
        CancelInvoke("Respawn");
    }

    #region Initialization
    /// <summary>
    /// The local player's own copy, just spawned.
    /// </summary>
    public void InitializeNetworkPlayer(Team team)
    {
        isLocal = true;
        Setup(team);
        hasInit = true;

        RegisterWithMatch(true);

        MatchInitializer matchInitializer = NetworkSingleton<MatchInitializer>.GetInstance();
        if (matchInitializer != null)
        {
            matchInitializer.RegisterPlayer(myTransform);
        }
    }

    /// <summary>
    /// A copy of another player, registered with the match.
    /// </summary>
    public void InitializeRemoteNetworkPlayer(Team team)
    {
        isLocal = false;
        Setup(team);
        hasInit = true;

        MatchNetworkManager matchManager = NetworkSingleton<MatchNetworkManager>.GetInstance();
        if (matchManager.myPlayerTransform != null)
        {
            InitializeRemoteAboutOwner();
        }
    }

    /// <summary>
    /// On a remote copy, once the local player exists: no collisions with the local player, and the teammate marker.
    /// </summary>
    public void InitializeRemoteAboutOwner()
    {
        if (isLocal || !hasInit)
        {
            return;
        }

        MatchNetworkManager matchManager = NetworkSingleton<MatchNetworkManager>.GetInstance();
        Physics.IgnoreCollision(GetComponent<CharacterController>(), matchManager.myPlayerTransform.GetComponent<CharacterController>());
        SetIndicator();
    }

    /// <summary>
    /// Name tag over a teammate; enemies get none.
    /// </summary>
    public void SetIndicator()
    {
        if (isLocal || !hasInit)
        {
            return;
        }

        MatchNetworkManager matchManager = NetworkSingleton<MatchNetworkManager>.GetInstance();
        bool sameTeam = myTeam != Team.Free && myTeam != Team.None && myTeam == matchManager.OwnerPlayersTeam;
        playerController.GetCharacterModel().InitializeCharacterModel(owner.NickName, playerController, matchManager.myPlayerTransform, sameTeam);
    }

    void Setup(Team team)
    {
        myTeam = team;
        isDead = false;
        isDisabled = false;

        damageReceiver.InitializeDamageReceiver(this, team, isLocal);
        playerController.InitializeController(this, isLocal);
        playerController.GetCharacterModel().InitializeHitBox(team, damageReceiver, isLocal);
        playerInventory.InitializeInventory(playerController, owner, isLocal);
    }

    void RegisterWithMatch(bool isOwner)
    {
        MatchNetworkManager matchManager = NetworkSingleton<MatchNetworkManager>.GetInstance();
        if (registered || matchManager == null || owner == null)
        {
            return;
        }

        // Outside a match (a test room) the player has no team property and is not registered.
        object team;
        if (!owner.CustomProperties.TryGetValue(PropertiesKeys.playerTeam, out team))
        {
            return;
        }

        registered = true;
        matchManager.RegisterRemoteNetworkPlayer(owner.ID, this, isOwner);
    }
    #endregion

    #region Death and revival
    /// <summary>
    /// On the owner, when its health runs out: every copy dies, the death is counted here, the kill on the master
    /// and by the killer, assists by the other attackers; the player respawns after the match's death wait time.
    /// </summary>
    public void Die(int killerID, HumanBodyBones bone, Vector3 shooterPosition)
    {
        if (!isLocal || isDead)
        {
            return;
        }

        bool headShot = bone == HumanBodyBones.Head;
        int myID = owner.ID;

        myPhotonView.RPC("NetworkDie", PhotonTargets.All, killerID, (int)bone, shooterPosition);

        MatchNetworkManager matchManager = NetworkSingleton<MatchNetworkManager>.GetInstance();
        matchManager.AddDeath(killerID);

        if (killerID != myID)
        {
            myPhotonView.RPC("RegisterKillOnMaster", PhotonTargets.MasterClient, killerID, myID, headShot);

            PhotonPlayer killer = PhotonPlayer.Find(killerID);
            if (killer != null)
            {
                myPhotonView.RPC("ConfirmKill", killer, myID, headShot);
            }
        }

        foreach (KeyValuePair<int, float> attacker in damageReceiver.damageTaken)
        {
            PhotonPlayer assistant = PhotonPlayer.Find(attacker.Key);
            if (attacker.Key != killerID && assistant != null)
            {
                myPhotonView.RPC("ConfirmAssist", assistant, (int)attacker.Value);
            }
        }

        // A death that ended the match (on the master, at once) leaves the game-over page open and no respawn.
        if (matchManager.isMatchOver())
        {
            return;
        }

        InGamePageManager pageManager = PageManager.GetInstance() as InGamePageManager;
        pageManager.OpenPage(InGamePageManager.Pages.KilledPage, killerID);

        Invoke("Respawn", matchManager.deathWaitTime);
    }

    void Respawn()
    {
        NetworkSingleton<MatchNetworkManager>.GetInstance().SpawnPlayer();
    }

    /// <summary>
    /// The local player back at a spawn point: full health, full ammo, alive on every copy.
    /// </summary>
    public void RevivePlayer(Vector3 position, Vector3 forward)
    {
        Revive(position, forward);
        myPhotonView.RPC("NetworkRevive", PhotonTargets.Others, position, forward);

        InGamePageManager pageManager = PageManager.GetInstance() as InGamePageManager;
        pageManager.OpenPage(InGamePageManager.Pages.MainPage, 100, false);
    }

    void Revive(Vector3 position, Vector3 forward)
    {
        Quaternion rotation = Quaternion.LookRotation(forward);
        myTransform.position = position;
        myTransform.rotation = Quaternion.Euler(0, rotation.eulerAngles.y, 0);

        isDead = false;
        isDisabled = false;
        damageReceiver.ResetHealth();
        playerController.Revive();
        playerInventory.ResetInventory();
    }

    [PunRPC]
    void NetworkDie(int killerID, int bone, Vector3 shooterPosition)
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        playerInventory.OnPlayerDead();
        playerController.Die((HumanBodyBones)bone, shooterPosition);
        Debug.Log(owner.NickName + " died");
    }

    [PunRPC]
    void NetworkRevive(Vector3 position, Vector3 forward)
    {
        Revive(position, forward);
    }

    [PunRPC]
    void RegisterKillOnMaster(int killerID, int victimID, bool headShot)
    {
        if (PhotonNetwork.isMasterClient)
        {
            NetworkSingleton<MatchNetworkManager>.GetInstance().RegisterKill(killerID, victimID, headShot);
        }
    }

    [PunRPC]
    void ConfirmKill(int victimID, bool headShot)
    {
        NetworkSingleton<MatchNetworkManager>.GetInstance().AddKill(victimID, headShot, -1);
    }

    [PunRPC]
    void ConfirmAssist(int damage)
    {
        NetworkSingleton<MatchNetworkManager>.GetInstance().AddAssist(damage);
    }
    #endregion
}
