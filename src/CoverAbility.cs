using UnityEngine;

/// <summary>
/// Taking cover: the local player standing close in front of a cover surface (a collider on the cover layers)
/// enters cover and leaves it when the surface is gone. Aiming from cover aims over it (AimCenter), where the
/// weapon's close-range check would only hit the cover itself.
/// </summary>
public class CoverAbility : Ability
{
    public enum CoverState
    {
        Idle,
        AimLeft,
        AimRight,
        AimCenter
    }

    [Tooltip("How close in front of the player a cover surface must be.")]
    public float coverDistance = 0.8f;
    [Tooltip("Height above the player's feet of the cover check.")]
    public float checkHeight = 0.8f;
    public LayerMask coverMask;

    public CoverState coverState { get; private set; }

    public override bool AbilityCheck()
    {
        RaycastHit hit;
        return Physics.Raycast(myTransform.position + Vector3.up * checkHeight, myTransform.forward, out hit, coverDistance, coverMask);
    }

    protected override void AbilityChecker()
    {
        if (!networkPlayer.isDead && AbilityCheck())
        {
            playerController.RequestAbility(PlayerController.AbilityType.Cover);
        }
    }

    protected override void AbilityEnabled()
    {
        abilityEnterTime = Time.time;
        SetCoverState(CoverState.Idle);
        playerAnimator.SetBool("Cover", true);
    }

    protected override void UpdateAbility()
    {
        if (!AbilityCheck())
        {
            playerController.RequestAbility(PlayerController.AbilityType.Locomotion);
            return;
        }

        SetCoverState(playerInventory.isAimingWeapon ? CoverState.AimCenter : CoverState.Idle);
    }

    protected override void AbilityDisabled()
    {
        SetCoverState(CoverState.Idle);
        playerAnimator.SetBool("Cover", false);
    }

    protected override void Network_AbilityEnabled()
    {
        abilityEnterTime = Time.time;
        coverState = CoverState.Idle;
        playerAnimator.SetBool("Cover", true);
    }

    protected override void Network_AbilityDisabled()
    {
        coverState = CoverState.Idle;
        playerAnimator.SetBool("Cover", false);
    }

    public override void SetNetworkSubState(byte newState, byte[] data)
    {
        coverState = (CoverState)newState;
    }

    void SetCoverState(CoverState state)
    {
        if (state == coverState)
        {
            return;
        }
        coverState = state;
        playerController.SendAbilitySubState(PlayerController.AbilityType.Cover, (byte)state);
    }
}
