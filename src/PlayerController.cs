/*
 * Each frame the local copy moves itself from input and sends its position and yaw by RPC, while
 * remote copies ease toward the last values received. InitializeController, which
 * NetworkPlayer.Setup calls, must run first: until then hasInit keeps Update idle. Abilities are
 * filed one per type; only the local copy starts a switch, the current ability may refuse it, and
 * the other copies replay the accepted switch. Die drops back to locomotion before the ragdoll
 * takes over, and Revive clears the remote follow state so a revived copy does not drift back
 * toward where it was before death.
 */
using System.Collections.Generic;
using ControlFreak2;
using UnityEngine;

/// <summary>
/// Moves the player and runs its abilities (cover...). The local player walks with the "Horizontal"/"Vertical"
/// axes relative to the camera and faces the camera's direction; its position is sent to the other copies, which
/// follow it. It also sets up the character model (the local one, or a remote one with its name tag) and plays
/// the ragdoll on death.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Sent across the network as a byte by RequestAbility and SendAbilitySubState, so the values
    /// must stay within byte range.
    /// </summary>
    public enum AbilityType
    {
        Locomotion,
        Cover,
        Climb
    }

    [Header("Movement")]
    public float moveSpeed = 4f;
    public float aimMoveSpeed = 2f;
    [Tooltip("How fast a remote copy catches up with the position its owner sent.")]
    public float remoteFollowSpeed = 15f;

    [Space(5)]
    [Header("Death")]
    public float ragdollForce = 30f;

    public Transform myTransform { get; private set; }

    public bool isLocal { get; private set; }

    public AbilityType currentAbilityType { get; private set; }

    public AbilityType nextAbilityType { get; private set; }

    CharacterController characterController;
    CharacterModel characterModel;
    PlayerAnimator playerAnimator;
    PlayerInventory playerInventory;
    NetworkPlayer networkPlayer;
    PhotonView photonView;
    /// <summary>
    /// At most one ability per type: getAbilityType files a CoverAbility under Cover and every
    /// other Ability under Locomotion.
    /// </summary>
    Dictionary<AbilityType, Ability> abilities;
    bool hasInit;

    /// <summary>
    /// Remote-copy target, written by NetworkMove and consumed by FollowNetworkTransform;
    /// followingNetwork goes false once the copy snaps onto it.
    /// </summary>
    Vector3 networkPosition;
    float networkYaw;
    bool followingNetwork;
    /// <summary>
    /// Throttle state for SendTransform: the last values sent and when they were sent.
    /// </summary>
    Vector3 lastSentPosition;
    float lastSentYaw;
    float lastSendTime;

    void Awake()
    {
        myTransform = transform;
        characterController = GetComponent<CharacterController>();
        characterModel = GetComponentInChildren<CharacterModel>();
        playerInventory = GetComponent<PlayerInventory>();
        photonView = GetComponent<PhotonView>();
        abilities = new Dictionary<AbilityType, Ability>();
    }

    public CharacterModel GetCharacterModel()
    {
        return characterModel;
    }

    public PlayerAnimator GetPlayerAnimator()
    {
        return playerAnimator;
    }

    /// <summary>
    /// The point the camera follows.
    /// </summary>
    public Transform GetCameraTarget()
    {
        return characterModel.defaultCameraPosition;
    }

    public Ability GetAbility(AbilityType abilityType)
    {
        Ability ability;
        abilities.TryGetValue(abilityType, out ability);
        return ability;
    }

    public void InitializeController(NetworkPlayer _networkPlayer, bool _isLocal)
    {
        networkPlayer = _networkPlayer;
        isLocal = _isLocal;

        LoadCharacterModel((string)networkPlayer.owner.CustomProperties[PropertiesKeys.CharacterID]);

        // Looked up after LoadCharacterModel because SetCharacterModel can replace characterModel;
        // a model without a PlayerAnimator gets one added.
        playerAnimator = characterModel.GetComponent<PlayerAnimator>();
        if (playerAnimator == null)
        {
            playerAnimator = characterModel.gameObject.AddComponent<PlayerAnimator>();
        }

        if (isLocal)
        {
            characterModel.InitializeCharacterModel(this);
            Singleton<GameCameraRig>.GetInstance().SetTarget(GetCameraTarget());
        }
        else
        {
            characterModel.InitializeCharacterModel(networkPlayer.owner.NickName, this, null, false);
        }

        // Cleared so that a second initialization files only the abilities found now.
        abilities.Clear();
        Ability[] allAbilities = GetComponentsInChildren<Ability>();
        for (int i = 0; i < allAbilities.Length; i++)
        {
            // The indexer overwrites, so if two abilities map to the same type the later one in
            // the array is kept.
            abilities[getAbilityType(allAbilities[i])] = allAbilities[i];
            allAbilities[i].Initialize(this, playerAnimator, playerInventory, networkPlayer, isLocal);
        }

        currentAbilityType = AbilityType.Locomotion;
        nextAbilityType = AbilityType.Locomotion;
        hasInit = true;
    }

    /// <summary>
    /// The owner's selected character replaces the prefab's model (kept when no character models are registered).
    /// </summary>
    void LoadCharacterModel(string characterID)
    {
        CharacterViewManager characterViewManager = Singleton<CharacterViewManager>.GetInstance();
        if (characterViewManager == null || string.IsNullOrEmpty(characterID))
        {
            return;
        }
        characterViewManager.GetCharacter(characterID, SetCharacterModel);
    }

    void SetCharacterModel(GameObject modelPrefab)
    {
        Transform modelHolder = characterModel.transform.parent;
        Destroy(characterModel.gameObject);

        GameObject model = Instantiate(modelPrefab);
        // SetParent with false keeps local values, which are then zeroed so the new model sits
        // exactly at the holder's origin.
        model.transform.SetParent(modelHolder, false);
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        characterModel = model.GetComponent<CharacterModel>();
    }

    static AbilityType getAbilityType(Ability ability)
    {
        if (ability is CoverAbility)
        {
            return AbilityType.Cover;
        }
        return AbilityType.Locomotion;
    }

    void Update()
    {
        if (!hasInit)
        {
            return;
        }

        if (!isLocal)
        {
            FollowNetworkTransform();
            return;
        }

        // A dead local player neither moves nor sends its position.
        if (networkPlayer.isDead)
        {
            return;
        }

        Move();
        SendTransform();
    }

    #region Movement
    void Move()
    {
        float yaw = Singleton<GameCameraRig>.GetInstance().getPivotTransform().eulerAngles.y;
        Quaternion cameraYaw = Quaternion.Euler(0, yaw, 0);

        Vector3 input = new Vector3(CF2Input.GetAxis("Horizontal"), 0, CF2Input.GetAxis("Vertical"));
        // Only input longer than 1 is shortened: full diagonal (1, 1) has length 1.414 and becomes
        // about (0.707, 0.707), while a half-pushed stick keeps its slower speed.
        if (input.magnitude > 1f)
        {
            input = input.normalized;
        }

        // For example, at moveSpeed 4 and 60 frames per second, full input moves 4 × 1/60 ≈ 0.067
        // units per frame.
        float speed = playerInventory.isAimingWeapon ? aimMoveSpeed : moveSpeed;
        Vector3 motion = cameraYaw * input * speed * Time.deltaTime;

        if (motion != Vector3.zero)
        {
            characterController.Move(motion);
        }
        // The body turns to the camera's yaw only while moving or aiming; standing still without
        // aiming keeps its facing.
        if (motion != Vector3.zero || playerInventory.isAimingWeapon)
        {
            myTransform.rotation = cameraYaw;
        }
    }

    void SendTransform()
    {
        // With sendRateOnSerialize 10 the interval is 1/10 = 0.1 s, so at most ten updates per
        // second.
        if (Time.time < lastSendTime + 1f / PhotonNetwork.sendRateOnSerialize)
        {
            return;
        }

        float yaw = myTransform.eulerAngles.y;
        // Exact comparison: no RPC goes out while the player has not moved or turned since the
        // last send.
        if (myTransform.position == lastSentPosition && yaw == lastSentYaw)
        {
            return;
        }

        lastSendTime = Time.time;
        lastSentPosition = myTransform.position;
        lastSentYaw = yaw;
        photonView.RPC("NetworkMove", PhotonTargets.Others, lastSentPosition, lastSentYaw);
    }

    /// <summary>
    /// A remote copy moves toward the last position and direction its owner sent, until it is there.
    /// </summary>
    void FollowNetworkTransform()
    {
        if (!followingNetwork)
        {
            return;
        }

        // At remoteFollowSpeed 15 and a 0.02 s frame the copy covers 0.3 of the remaining gap;
        // frames longer than 1/15 s clamp to 1 and jump straight to the target.
        float t = Mathf.Clamp01(remoteFollowSpeed * Time.deltaTime);
        myTransform.position = Vector3.Lerp(myTransform.position, networkPosition, t);
        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, networkYaw, 0), t);

        // Lerping alone only approaches the target, so within 0.01 units the copy snaps onto it
        // and stops following.
        if (Vector3.Distance(myTransform.position, networkPosition) < 0.01f)
        {
            myTransform.position = networkPosition;
            myTransform.rotation = Quaternion.Euler(0, networkYaw, 0);
            followingNetwork = false;
        }
    }

    [PunRPC]
    void NetworkMove(Vector3 position, float yaw)
    {
        networkPosition = position;
        networkYaw = yaw;
        followingNetwork = true;
    }
    #endregion

    #region Abilities
    /// <summary>
    /// An ability asks to take over (or to hand back to locomotion); the current one decides whether it can end.
    /// </summary>
    public void RequestAbility(AbilityType abilityType)
    {
        // Remote copies never start a switch themselves; they only replay the owner's through
        // NetworkChangeAbility.
        if (!isLocal || abilityType == currentAbilityType)
        {
            return;
        }

        Ability current = GetAbility(currentAbilityType);
        // The current ability can veto leaving for the requested type; with no ability filed under
        // the current type the switch always goes ahead.
        if (current != null && !current.CanExit(abilityType))
        {
            return;
        }

        ChangeAbility(abilityType);
        photonView.RPC("NetworkChangeAbility", PhotonTargets.Others, (byte)abilityType);
    }

    /// <summary>
    /// The local ability's state changed: the other copies follow it.
    /// </summary>
    public void SendAbilitySubState(AbilityType abilityType, byte subState)
    {
        photonView.RPC("NetworkAbilitySubState", PhotonTargets.Others, (byte)abilityType, subState);
    }

    void ChangeAbility(AbilityType abilityType)
    {
        // Set before the SetActive calls so the abilities being turned off and on can see the
        // incoming type; afterwards it equals currentAbilityType.
        nextAbilityType = abilityType;

        Ability current = GetAbility(currentAbilityType);
        if (current != null)
        {
            current.SetActive(false);
        }

        Ability next = GetAbility(abilityType);
        if (next != null)
        {
            next.SetActive(true);
        }

        currentAbilityType = abilityType;

        // Runs after currentAbilityType is updated, so the weapon's arm state is set for the new
        // ability.
        if (playerInventory.currentWeapon != null)
        {
            playerInventory.currentWeapon.SetArmState();
        }
    }

    [PunRPC]
    void NetworkChangeAbility(byte abilityType)
    {
        // Before initialization the abilities dictionary is empty, so an early switch is ignored.
        if (hasInit)
        {
            ChangeAbility((AbilityType)abilityType);
        }
    }

    [PunRPC]
    void NetworkAbilitySubState(byte abilityType, byte subState)
    {
        Ability ability = GetAbility((AbilityType)abilityType);
        if (ability != null)
        {
            ability.SetNetworkSubState(subState, null);
        }
    }
    #endregion

    #region Death
    /// <summary>
    /// The player died: the body goes limp, pushed away from the shooter at the bone that took the last hit.
    /// </summary>
    public void Die(HumanBodyBones bone, Vector3 shooterPosition)
    {
        // Going through ChangeAbility turns the active ability off before the body goes limp.
        if (currentAbilityType != AbilityType.Locomotion)
        {
            ChangeAbility(AbilityType.Locomotion);
        }

        // The CharacterController is switched off while the ragdoll parts take over the body.
        characterController.enabled = false;
        characterModel.ActivateRagdollParts(true);

        // Points from the shooter to the player; if both positions coincide, normalized gives a
        // zero vector and the body gets no push.
        Vector3 direction = (myTransform.position - shooterPosition).normalized;
        characterModel.ApplyForceToRagdoll(bone, direction * ragdollForce);
    }

    /// <summary>
    /// The player is back: animated body, walking again.
    /// </summary>
    public void Revive()
    {
        characterModel.ActivateRagdollParts(false);
        characterController.enabled = true;
        // Without this, a remote copy moved by NetworkRevive could keep lerping toward a position
        // received before the death.
        networkPosition = myTransform.position;
        networkYaw = myTransform.eulerAngles.y;
        followingNetwork = false;
        // The types are set directly, without ChangeAbility, so no ability is switched on or off
        // here.
        currentAbilityType = AbilityType.Locomotion;
        nextAbilityType = AbilityType.Locomotion;
    }
    #endregion
}
