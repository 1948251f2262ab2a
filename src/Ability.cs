/*
 * Base behaviour for player abilities that gates Unity's FixedUpdate, Update and LateUpdate on
 * being initialized and active, then routes each to a local hook or its Network_ counterpart.
 * Initialize must run first: it stores the player components and camera transforms, fixes locality
 * and calls Init or Network_Init. SetActive then switches the ability on or off through the enable
 * and disable hooks, while an inactive local ability polls AbilityChecker each frame. Every hook
 * here is empty, and the network data methods return null or do nothing until overridden.
 */
using UnityEngine;

public abstract class Ability : Sirenix.OdinInspector.SerializedMonoBehaviour
{
    public bool abilityActive
    {
        get
        {
            return active;
        }
    }

    /// <summary>
    /// Set once by Initialize; until then every Unity callback below returns without doing
    /// anything.
    /// </summary>
    bool hasInit;
    bool active;
    public float abilityEnterTime
    {
        get;
        protected set;
    }

    protected PlayerController playerController;
    protected PlayerAnimator playerAnimator;
    protected PlayerInventory playerInventory;
    protected NetworkPlayer networkPlayer;

    protected Transform myTransform;
    protected Transform cameraTransform;
    protected Transform cameraPivot;
    /// <summary>
    /// Starts true, but Initialize overwrites it with its isLocal argument, whose default is false,
    /// so an initialized ability counts as remote unless told otherwise.
    /// </summary>
    protected bool isLocalPlayer = true;
    private void Awake()
    {}

    private void FixedUpdate()
    {
        if (!active || !hasInit)
            return;
        if (isLocalPlayer)
            FixedUpdateAbility();
        else
            Network_FixedUpdateAbility();
    }
    private void Update()
    {
        if (!active || !hasInit)
        {
            // An initialized local ability that is inactive calls AbilityChecker every frame;
            // remote or uninitialized ones do nothing here.
            if (!active&&hasInit&&isLocalPlayer)
            {
                AbilityChecker();
            }
            return;
        }
        if (isLocalPlayer)
            UpdateAbility();
        else
            Network_UpdateAbility();
    }
    private void LateUpdate()
    {
        if (!active || !hasInit)
            return;
        if (isLocalPlayer)
            LateUpdateAbility();
        else
            Network_LateUpdateAbility();
    }
    public virtual bool AbilityCheck()
    {
        return false;
    }

    public virtual bool CanExit(PlayerController.AbilityType nextAbilityType)
    {
        return true;
    }

    public void SetActive(bool value)
    {
        bool unActivatingAbility = false;
        bool activatingAbility = true;
        
        if (value == unActivatingAbility)
        {
            // Disabling runs the disable hook only if the ability was active, and before the flag
            // is cleared, so the hook still sees abilityActive true and a repeated false call
            // fires nothing.
            if (abilityActive)
            {
                if (isLocalPlayer)
                {
                    AbilityDisabled();
                }
                else
                {
                    Network_AbilityDisabled();
                }
            }
            active = value;
        }
        else if (value == activatingAbility)
        {
            // Enabling sets the flag first so the hook sees abilityActive true; unlike disabling,
            // it fires again even when the ability was already active.
            active = value;
            if (isLocalPlayer)
            {
                AbilityEnabled();
            }
            else
            {
                Network_AbilityEnabled();
            }
        }

    }
        
    
    public void Initialize(PlayerController _controller, PlayerAnimator _animator,PlayerInventory _playerInventory,NetworkPlayer _networkPlayer,bool isLocal = false)
    {
        // A second call logs an error and returns, leaving the first references and locality in
        // place.
        if (hasInit)
        {
            Debug.LogError("Has already been Initialized");
            return;
        }
        playerController = _controller;
        playerAnimator = _animator;
        playerInventory = _playerInventory;
        networkPlayer = _networkPlayer;

        myTransform = playerController.myTransform;
        cameraTransform = Camera.main.transform;
        // The pivot is the first child of the first child of the rig's pivot transform; this line
        // and the one above need Camera.main and the rig instance to exist.
        cameraPivot = GameCameraRig.GetInstance().getPivotTransform().GetChild(0).GetChild(0);
        isLocalPlayer = isLocal;
        hasInit = true;
        active = false;

        if (isLocalPlayer)
            Init();
        else
            Network_Init();
    }

    protected virtual void Init()
    {

    }

    protected virtual void FixedUpdateAbility()
    {

    }

    protected virtual void UpdateAbility()
    {

    }

    protected virtual void LateUpdateAbility()
    {

    }

    protected virtual void AbilityChecker()
    {

    }

    public virtual void UpdateAbilityProperties(AbilityAdapater abilityAdapater)
    {

    }

    protected virtual void Network_Init()
    {

    }

    protected virtual void Network_FixedUpdateAbility()
    {

    }

    protected virtual void Network_UpdateAbility()
    {

    }

    protected virtual void Network_LateUpdateAbility()
    {

    }

    public virtual byte[] GetNetworkInitializationData()
    {
        return null;
    }

    public virtual void SetNetworkInitializationData(byte[] content)
    {
 
    }

    public virtual void SetNetworkSubState(byte newState, byte[] data)
    {

    }
    protected virtual void AbilityEnabled()
    {

    }

    protected virtual void AbilityDisabled()
    {

    }

    protected virtual void Network_AbilityEnabled()
    {

    }

    protected virtual void Network_AbilityDisabled()
    {

    }


}
