using UnityEngine;

/// <summary>
/// The player's zone trigger (a trigger collider on the character model, tagged "PlayerTrigger" on the local player
/// and "RemoteTrigger" on the others). Capture zones find players through it.
/// </summary>
public class PlayerTrigger : MonoBehaviour
{
    public DamageReceiver damageReceiver { get; private set; }

    public bool isLocalPlayer
    {
        get
        {
            return damageReceiver != null && damageReceiver.isLocal;
        }
    }

    public bool isDead
    {
        get
        {
            return damageReceiver == null || damageReceiver.isDead;
        }
    }

    public void Init(DamageReceiver _damageReceiver)
    {
        damageReceiver = _damageReceiver;
    }
}
