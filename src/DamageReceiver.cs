using System.Collections.Generic;
using UnityEngine;
using Unbounded;

/// <summary>
/// The player's health, on the player's root beside its PhotonView. A counted hit on one of the player's hitboxes
/// is sent to the player's owner, whose copy takes the health; at zero the player dies (NetworkPlayer.Die). The
/// damage each other player dealt is remembered for their assists.
/// </summary>
public class DamageReceiver : MonoBehaviour
{
    public enum DamageType
    {
        Normal,
        Shredder,
        Bullet,
        ShotgunBullet
    }

    public float health;

    public Team team { get; private set; }

    public bool isLocal { get; private set; }

    public bool isDead
    {
        get
        {
            return networkPlayer.isDead;
        }
    }

    /// <summary>The damage each attacker (Photon player id) dealt since the last spawn.</summary>
    public Dictionary<int, float> damageTaken { get; private set; }

    NetworkPlayer networkPlayer;

    PhotonView photonView;

    public float startingHealth
    {
        get
        {
            GameSettingsManager settings = Singleton<GameSettingsManager>.GetInstance();
            return settings != null ? settings.gameSettings.playerHealth : PropertiesKeys.PlayerHealth;
        }
    }

    void Awake()
    {
        damageTaken = new Dictionary<int, float>();
    }

    public void InitializeDamageReceiver(NetworkPlayer _networkPlayer, Team _team, bool _isLocal)
    {
        networkPlayer = _networkPlayer;
        photonView = GetComponent<PhotonView>();
        team = _team;
        isLocal = _isLocal;
        ResetHealth();
    }

    public void ResetHealth()
    {
        health = startingHealth;
        damageTaken.Clear();
    }

    /// <summary>
    /// The local player hit one of this player's hitboxes: the damage goes to this player's owner.
    /// Returns whether the hit counts.
    /// </summary>
    public bool Damage(HitBox hitBox, Vector3 shooterPosition, float damage, DamageType damageType)
    {
        if (networkPlayer == null || isLocal || networkPlayer.isDead)
        {
            return false;
        }

        photonView.RPC("ReceiveDamage", photonView.owner, damage, PhotonNetwork.player.ID, (int)hitBox.bodyMask, shooterPosition);
        return true;
    }

    /// <summary>
    /// On the owner: another player's hit takes health; at zero the player dies, a hit on the head making it a headshot.
    /// </summary>
    [PunRPC]
    public void ReceiveDamage(float damage, int attackerID, int bone, Vector3 shooterPosition)
    {
        if (!isLocal || networkPlayer.isDead || attackerID == PhotonNetwork.player.ID)
        {
            return;
        }

        health = Mathf.Max(0, health - damage);

        float dealt;
        damageTaken.TryGetValue(attackerID, out dealt);
        damageTaken[attackerID] = dealt + damage;

        Debug.Log(name + " took " + damage + " damage, health " + health);

        if (health <= 0)
        {
            networkPlayer.Die(attackerID, (HumanBodyBones)bone, shooterPosition);
        }
    }
}
