using UnityEngine;
using Unbounded;

/// <summary>
/// A hit collider on one bone of the character model (tagged "Hitbox"). A shot on it counts when it is another
/// player's and not a teammate's; the damage goes on to the player's DamageReceiver. The local player's own
/// hitboxes move to the ignore-raycast layer so that its own shots pass through them.
/// </summary>
public class HitBox : MonoBehaviour
{
    public HumanBodyBones bodyMask;

    [Tooltip("Layer of the local player's own hitboxes, left out of the bullets' layer mask.")]
    public int localPlayerLayer = 2;

    public Team team { get; private set; }

    public bool isLocal { get; private set; }

    public DamageReceiver damageReceiver { get; private set; }

    public void InitializeHitBox(Team _team, DamageReceiver _parent, bool _isLocal)
    {
        team = _team;
        damageReceiver = _parent;
        isLocal = _isLocal;

        if (isLocal)
        {
            gameObject.layer = localPlayerLayer;
        }
    }

    public bool Damage(Vector3 shooterPosition, float damage, DamageReceiver.DamageType damageType)
    {
        if (damageReceiver == null || isLocal || isTeamMate())
        {
            return false;
        }

        return damageReceiver.Damage(this, shooterPosition, damage, damageType);
    }

    bool isTeamMate()
    {
        if (team == Team.None || team == Team.Free)
        {
            return false;
        }

        MatchNetworkManager matchManager = NetworkSingleton<MatchNetworkManager>.GetInstance();
        return matchManager != null && matchManager.OwnerPlayersTeam == team;
    }
}
