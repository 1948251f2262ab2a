using System.Collections.Generic;
using ControlFreak2;
using UnityEngine;

/// <summary>
/// The player's weapons: the primary (index 0) and the secondary (index 1) from the owner's Photon properties,
/// built from TempInventoryManager's prefabs and set up through WeaponObject. On the local player the touch
/// buttons fire ("Fire1"), aim ("Aim"), reload ("Reload") and switch ("Switch") the weapon in hand; firing,
/// reloading, aiming and switching are replayed on the other players' copies by RPC.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class PlayerInventory : MonoBehaviour
{
    public List<WeaponObject> weapons = new List<WeaponObject>();

    /// <summary>Weapon in hand: 0 primary, 1 secondary.</summary>
    public int currentWeaponIndex { get; private set; }

    public bool isAimingWeapon { get; private set; }

    public bool isSwitchingWeapon { get; private set; }

    public WeaponObject currentWeapon
    {
        get
        {
            return equipped ? weapons[currentWeaponIndex] : null;
        }
    }

    PlayerController playerController;
    NetworkPlayer networkPlayer;
    PhotonView photonView;
    bool isLocal;
    bool hasInit;
    bool equipped;
    bool isFiring;
    bool startingReload;

    void Awake()
    {
        photonView = GetComponent<PhotonView>();
        networkPlayer = GetComponent<NetworkPlayer>();
    }

    /// <summary>
    /// Builds the owner's primary and secondary weapon into the character's hand and holsters, and takes the primary.
    /// </summary>
    public void InitializeInventory(PlayerController _playerController, PhotonPlayer owner, bool _isLocal)
    {
        playerController = _playerController;
        isLocal = _isLocal;

        AddWeapon((string)owner.CustomProperties[PropertiesKeys.PrimaryWeapon]);
        AddWeapon((string)owner.CustomProperties[PropertiesKeys.SecondaryWeapon]);

        hasInit = true;
        EquipWeapon(0, true);
    }

    void AddWeapon(string weaponID)
    {
        GameObject weaponGO = Instantiate(Singleton<TempInventoryManager>.GetInstance().getWeapon(weaponID));
        WeaponObject weapon = weaponGO.GetComponent<WeaponObject>();
        CharacterModel characterModel = playerController.GetCharacterModel();

        weapon.InitializeWeaponObject(this, playerController, playerController.GetPlayerAnimator(), characterModel.rightHand, characterModel.getHolsterTransforms(), weaponID, isLocal);
        weapons.Add(weapon);
    }

    void Update()
    {
        if (!hasInit || !isLocal || networkPlayer.isDead || !equipped)
        {
            return;
        }

        bool aiming = CF2Input.GetButton("Aim");
        if (aiming != isAimingWeapon)
        {
            SetAiming(aiming);
            photonView.RPC("ProxyAimWeapon", PhotonTargets.Others, aiming);
        }

        if (CF2Input.GetButtonDown("Switch"))
        {
            StopFiring();
            SwitchWeapon();
            return;
        }

        if (CF2Input.GetButtonDown("Reload"))
        {
            ReloadWeapon();
        }

        if (CF2Input.GetButton("Fire1") && !isSwitchingWeapon)
        {
            currentWeapon.Use();
            isFiring = true;
        }
        else
        {
            StopFiring();
        }
    }

    #region Weapons
    public void EquipWeapon(int index, bool hardSet = false)
    {
        if (equipped)
        {
            if (index == currentWeaponIndex)
            {
                return;
            }
            weapons[currentWeaponIndex].Equip(false);
        }

        currentWeaponIndex = index;
        equipped = true;
        isSwitchingWeapon = isLocal;
        weapons[index].Equip(true, hardSet);
    }

    public void SwitchWeapon()
    {
        if (isSwitchingWeapon || weapons.Count < 2)
        {
            return;
        }

        int next = currentWeaponIndex == 0 ? 1 : 0;
        EquipWeapon(next);
        photonView.RPC("ProxySwitchWeapon", PhotonTargets.Others, next);
    }

    /// <summary>
    /// The weapon in hand is out (called by WeaponObject once it is unholstered).
    /// </summary>
    public void WeaponEquipted()
    {
        isSwitchingWeapon = false;
    }

    /// <summary>
    /// The left hand holds the weapon while aiming and in cover.
    /// </summary>
    public bool shouldForceIk()
    {
        return isAimingWeapon || playerController.currentAbilityType == PlayerController.AbilityType.Cover;
    }

    public void ForceIK(bool setIk)
    {
        if (equipped)
        {
            currentWeapon.ForceIK(setIk);
        }
    }

    /// <summary>
    /// The local player fired a shot: the other copies fire their proxy weapon.
    /// </summary>
    public void NeworkFireWeapon()
    {
        photonView.RPC("ProxyFireWeapon", PhotonTargets.Others);
    }

    /// <summary>
    /// Starts the reload of the weapon in hand (WeaponObject.Reload checks that it can). WeaponObject calls back here
    /// once the gun's reload has started, and then the other copies play it.
    /// </summary>
    public void ReloadWeapon()
    {
        if (!equipped)
        {
            return;
        }

        if (startingReload)
        {
            photonView.RPC("ProxyReloadWeapon", PhotonTargets.Others);
            return;
        }

        startingReload = true;
        currentWeapon.Reload();
        startingReload = false;
    }

    void SetAiming(bool aiming)
    {
        isAimingWeapon = aiming;
        if (aiming)
        {
            currentWeapon.SetWeaponAimPosition(0);
        }
        else
        {
            currentWeapon.SetWeaponPosition(WeaponObject.WeaponPosition.Default);
        }
        currentWeapon.SetArmState();
    }

    void StopFiring()
    {
        if (!isFiring)
        {
            return;
        }
        isFiring = false;
        currentWeapon.EndUse();
        photonView.RPC("ProxyStopFireWeapon", PhotonTargets.Others);
    }

    /// <summary>
    /// The player died: firing and reloading stop.
    /// </summary>
    public void OnPlayerDead()
    {
        if (!equipped)
        {
            return;
        }
        if (isLocal)
        {
            StopFiring();
        }
        else
        {
            currentWeapon.ProxyEndUse();
        }
        currentWeapon.CancelReload();
    }

    /// <summary>
    /// Respawn: every weapon full and holstered, the primary in hand.
    /// </summary>
    public void ResetInventory()
    {
        if (equipped)
        {
            weapons[currentWeaponIndex].Equip(false);
        }
        equipped = false;
        isAimingWeapon = false;
        for (int i = 0; i < weapons.Count; i++)
        {
            weapons[i].ResetWeapon();
        }
        EquipWeapon(0, true);
    }
    #endregion

    #region Proxy (the other players' copies)
    [PunRPC]
    void ProxyFireWeapon()
    {
        if (equipped)
        {
            currentWeapon.ProxyUse();
        }
    }

    [PunRPC]
    void ProxyStopFireWeapon()
    {
        if (equipped)
        {
            currentWeapon.ProxyEndUse();
        }
    }

    [PunRPC]
    void ProxyReloadWeapon()
    {
        if (equipped)
        {
            currentWeapon.ProxyReload();
        }
    }

    [PunRPC]
    void ProxySwitchWeapon(int index)
    {
        if (hasInit)
        {
            EquipWeapon(index);
        }
    }

    [PunRPC]
    void ProxyAimWeapon(bool aiming)
    {
        if (equipped)
        {
            SetAiming(aiming);
        }
    }
    #endregion
}
