/*
 * Drives a held weapon on a character by parenting it to a holster or the hand, posing it for each
 * aim direction and choosing arm animations and hand IK. InitializeWeaponObject must run first,
 * because it stores the inventory, controller, animator and holster points that almost every other
 * method reads, and it leaves the weapon holstered. Firing and reloading go through the Gun
 * component, while the Proxy methods replay only visuals and timers for remote copies. Equipping,
 * reloading and IK are sequenced with name-based Invoke timers, which CancelAllIKInvoke clears
 * together. Attachments add or remove child models and apply their stat changes to gun.gunData,
 * keeping the current key per part type so a replaced part's effect can be undone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class WeaponObject : SerializedMonoBehaviour
{
   
    [FoldoutGroup("Ik")]
    public bool usesIK;
    [FoldoutGroup("Ik")]
    [ShowIf("usesIK",true)]
    public Transform ikPosition;

    [Space(5)]
    [FoldoutGroup("Weapon Type")]
    public WeaponType weaponType;
    [FoldoutGroup("Weapon Type")]
    public FireType fireType;

    [Space(5)]
    [FoldoutGroup("Dict")]
    public Dictionary<WeaponPosition, WeaponLocalPoint> weaponLocalPoints;
    [Space(5)]
    [FoldoutGroup("Dict")]
    public Dictionary<WeaponPartType, Transform> partLocation;

    [Space(4)]
    public GameObject weaponModel;
    public bool hasScope;

    [ShowInInspector]
    public bool isHolsted { get; private set; }
    /// <summary>
    /// Reads the inventory's aim flag, so it always matches the owning player's state rather than
    /// anything stored here.
    /// </summary>
    public bool isAiming{
        get{
            return playerInventory.isAimingWeapon;
        }
    }

    /// <summary>
    /// Index 0 holds two-handed weapons and index 1 every other type, so the list needs at least
    /// two entries.
    /// </summary>
    List<Transform> allHolsterPosition;
    Transform handPosition;
    PlayerAnimator playerAnimator;
    Gun gun;

    [ShowInInspector]
    bool usingIk;

    public float unHolsterTime = .25f;

    PlayerInventory playerInventory;
    PlayerController playerController;

    /// <summary>
    /// Created lazily by AddPart; partKeys remembers the last key per type so its stat can be
    /// subtracted before a new part's stat is added.
    /// </summary>
    Dictionary<WeaponPartType, GameObject> parts;
    Dictionary<WeaponPartType, string> partKeys;

    string weaponID;

    /// <summary>
    /// Kept so that finishing a reload or unholstering restores the same aim side (0, 1 or -1).
    /// </summary>
    int lastAimDir;

    public void InitializeWeaponObject(PlayerInventory _playerInventory, PlayerController _playerController, PlayerAnimator _playerAnimator, Transform handPos, List<Transform> _holsterPosition, string _weaponID,bool _isMine)
    {
        // Only the root and its direct children are moved to the weapon layer; deeper descendants
        // keep their own layers.
        gameObject.layer = (int)ULD_CollisionLayerType.LayerCharacterWeapon;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.layer = (int)ULD_CollisionLayerType.LayerCharacterWeapon;
        }
        playerInventory = _playerInventory;
        handPosition = handPos;
        playerAnimator = _playerAnimator;
        playerController = _playerController;
        allHolsterPosition = _holsterPosition;

        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        gameObject.SetActive(true);

        gun = GetComponent<Gun>();
        weaponID = _weaponID;

        GunData gData = WeaponManager.GetInstance().GetWeapon(weaponID).gunData.DeepCopy();
        gun.InitializeWeapon(playerInventory, this, _playerAnimator.transform, gData,_isMine);

        // Only the owner's copy attaches saved parts here; other copies can call LocalPartsInit
        // with an explicit weapon id.
        if (_isMine) {
            Weapon _weaponData = WeaponManager.GetInstance().GetWeapon(weaponID);
            for(int i = 0; i < _weaponData.weaponPartsComponents.Count; i++){
                PartOption _partData = _weaponData.weaponPartsComponents[i].GetSelectedPart();

                AddPart(_partData.partType,_partData.Name,weaponID);
            }
        }
        // Set after the parts are applied, taking the reload time from the fire type and replacing
        // whatever the gun data carried.
        gun.gunData.reloadTime = In_Game_WeaponManager.GetInstance().getReloadTime(fireType);
        holster();
    }

   
    public void LocalPartsInit(string wepID) {
        Weapon _weaponData = WeaponManager.GetInstance().GetWeapon(wepID);
        for (int i = 0; i < _weaponData.weaponPartsComponents.Count; i++) {
            PartOption _partData = _weaponData.weaponPartsComponents[i].GetSelectedPart();

            AddPart(_partData.partType, _partData.Name, wepID);
        }
    }

    /// <summary>
    /// A missing position key throws inside the try, and the Aiming entry is used instead; if
    /// Aiming is also missing, the exception escapes.
    /// </summary>
    public void SetWeaponPosition(WeaponPosition position)
    {
        try
        {
            transform.localPosition = weaponLocalPoints[position].position;
            transform.localEulerAngles = weaponLocalPoints[position].eulerAngle;
        }
        catch
        {
            transform.localPosition = weaponLocalPoints[WeaponPosition.Aiming].position;
            transform.localEulerAngles = weaponLocalPoints[WeaponPosition.Aiming].eulerAngle;
        }
    }

    /// <summary>
    /// 0 means center, 1 right and -1 left; any other value is still stored in lastAimDir but
    /// leaves the pose unchanged.
    /// </summary>
    public void SetWeaponAimPosition(int dir)
    {
        lastAimDir = dir;
        switch (dir)
        {
            case 0:
                SetWeaponPosition(WeaponPosition.Aiming);
                break;
            case 1:
                SetWeaponPosition(WeaponPosition.AimingRight);
                break;
            case -1:
                SetWeaponPosition(WeaponPosition.AimingLeft);
                break;
        }
    }

    public Gun GetGun()
    {
        return gun;
    }

    /// <summary>
    /// Weapons with usesIK keep IK permanently, so this toggle only affects the others; the arm
    /// animation is refreshed afterwards.
    /// </summary>
    public void ForceIK(bool setIk)
    {
        if (usesIK)
        {
            return;
        }
        usingIk = setIk;
        if (setIk){
            playerAnimator.SetHandPoint(ikPosition);
        }
        playerAnimator.SetHandIK(setIk,true);
        SetArmState();
    }

    /// <summary>
    /// Equipping runs in one of three ways: hardSet unholsters at once, a holstered weapon plays
    /// Equip_ and unholsters 0.15 s later, and a weapon already in hand is just re-posed.
    /// Unequipping cancels any reload, holsters, clears pending timers and turns IK off. gun.Select
    /// is told either way.
    /// </summary>
    public void Equip(bool equip, bool hardSet = false, bool cancelIK = false)
    {
        if (equip)
        {
            playerAnimator.SetHandPoint(ikPosition);
            if (usesIK)
            {
                playerAnimator.SetHandPoint(ikPosition);
            }
            else
            {
                ForceIK(playerInventory.shouldForceIk());
            }
            if (hardSet)
            {
                unHolster();
            }
            else if (isHolsted)
            {
                // Clears an earlier pending unholster so repeated equip calls do not stack delayed
                // reparents.
                CancelInvoke("unHolster");
                playerAnimator.CrossFade("Equip_" + weaponType.ToString(), .15f,1);
                Invoke("unHolster", .15f);
            }
            else
            {
                unHolster();
            }
        }
        else
        {
            if (!usesIK&& usingIk){
                playerAnimator.SetBool("Arm Lock", false);
            }
            if (gun.isReloading())
            {
                gun.cancelReload();
            }
            holster();
            CancelAllIKInvoke();
            playerAnimator.SetHandIK(false, true);

        }
        gun.Select(equip);

    }

    /// <summary>
    /// Zeroing the local transform after reparenting lets the holster point alone decide the stored
    /// pose.
    /// </summary>
    void holster()
    {
        if(weaponType == WeaponType.TwoHanded)
            transform.SetParent(allHolsterPosition[0]);
        else
            transform.SetParent(allHolsterPosition[1]);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        isHolsted = true;
    }


    #region fire

    public virtual bool Use()
    {
        // In cover with the aim-center state, the gun is told to skip its ray; the shoot animation
        // on layer 3 plays only if the gun accepted the shot.
        bool isCover = playerController.currentAbilityType == PlayerController.AbilityType.Cover;
        bool coverSkipRay = false;
        if (isCover)
        {
            CoverAbility coverAbility = playerController.GetAbility(PlayerController.AbilityType.Cover) as CoverAbility;
            coverSkipRay = coverAbility.coverState == CoverAbility.CoverState.AimCenter;
        }

        bool canUse = FireWeapon(coverSkipRay);
        if (canUse)
        {
            playerAnimator.CrossFade("Shoot_" + fireType.ToString(), .1f, 3);

        }
        return canUse;
    }

    public void EndUse()
    {
        gun.StopFire();
    }

    /// <summary>
    /// Remote-copy reload: the gun's reload state is not touched, and timers from the fire type's
    /// table bring IK and the pose back.
    /// </summary>
    public void ProxyReload()
    {
        DisableIK(true);
        Invoke("EnableIK", In_Game_WeaponManager.GetInstance().GetWeaponReloadType(fireType).reloadIKLength);
        Invoke("ProxyReloaded", In_Game_WeaponManager.GetInstance().getReloadTime(fireType));
        playerAnimator.CrossFade("Reload_" + fireType.ToString(), .1f, 1, 0f,.15f);
    }

    void ProxyReloaded()
    {
        if (playerInventory.isAimingWeapon)
        {
            SetWeaponAimPosition(lastAimDir);
        }
        else
        {
            SetWeaponPosition(WeaponPosition.Default);
        }
        SetArmState();
    }

    /// <summary>
    /// The position and direction are not used; only the shoot animation plays.
    /// </summary>
    public void ProxyUse(Vector3 position, Vector3 forward)
    {

        playerAnimator.CrossFade("Shoot_"+weaponType.ToString(), .1f, 3);
    }
    /// <summary>
    /// Each call restarts a 1 s timer, so a steady stream of calls keeps proxy fire running. If
    /// calls stop for 1 s, EndProxyWeapon stops it.
    /// </summary>
    public void ProxyUse()
    {
        gun.ProxyWeaponFire();
        CancelInvoke("EndProxyWeapon");
        Invoke("EndProxyWeapon", 1);
    }
    void EndProxyWeapon() {
        ProxyEndUse();
    }
    public void ProxyEndUse()
    {
        CancelInvoke("EndProxyWeapon");
        gun.StopProxyFire();
    }

    public void PlayProxyFireAnim() {
        playerAnimator.CrossFade("Shoot_" + weaponType.ToString(), .1f, 3);
    }
    public void ProxyUse_Multiple(Vector3[] position, Vector3[] forward)
    {

        playerAnimator.CrossFade("Shoot_" + weaponType.ToString(), .2f, 3);
    }


    /// <summary>
    /// Does nothing when the gun refuses to reload. Otherwise hand IK is dropped at once and turned
    /// back on after the fire type's reloadIKLength.
    /// </summary>
    public void Reload()
    {
        if (!gun.canReload())
        {
            return;
        }
        gun.ReloadGun();

        DisableIK(true);
        playerAnimator.CrossFade("Reload_" + fireType.ToString(), .1f, 1, 0f,.15f);

        Invoke("EnableIK", In_Game_WeaponManager.GetInstance().GetWeaponReloadType(fireType).reloadIKLength);
        playerInventory.ReloadWeapon();

    }

    public void Reloaded()
    {
        if(playerInventory.isAimingWeapon){
            SetWeaponAimPosition(lastAimDir);
        }
        else{
            SetWeaponPosition(WeaponPosition.Default);
        }
        SetArmState();
    }

    /// <summary>
    /// Ignored while the gun is still reloading, so a timer that fires early leaves IK off. Forced
    /// IK in the else branch goes through the inventory.
    /// </summary>
    public void EnableIK()
    {
        if (gun.isReloading())
        {
            return;
        }
        if (playerInventory.isAimingWeapon || usingIk || usesIK)
        {
            playerAnimator.UnlockHandIK();
            playerAnimator.SetHandIK(true, false);
            usingIk = true;

        }
        else if(playerInventory.shouldForceIk() || playerInventory.isAimingWeapon)
        {
            playerInventory.ForceIK(true);
        }
    }

    public void DisableIK(bool hard = false){
        usingIk = false;
        playerAnimator.SetHandIK(false,hard);
    }

    #endregion

    /// <summary>
    /// Reparents to the hand and poses for the current aim side. With usesIK, IK turns on after the
    /// aim or normal equip delay from the reload-type table. One-handed weapons set the arm state
    /// now, while two-handed ones wait for WeaponEquipted after unHolsterTime.
    /// </summary>
    public void unHolster()
    {
        transform.SetParent(handPosition);
        if (playerInventory.isAimingWeapon){
            SetWeaponAimPosition(lastAimDir);
        }else
        {
            SetWeaponPosition(WeaponPosition.Default);
        }
        transform.localScale = Vector3.one;

        if (usesIK)
        {
            float ikDelay = In_Game_WeaponManager.GetInstance().GetWeaponReloadType(fireType).aimEquiptIK;
            float ikNormalDelay = In_Game_WeaponManager.GetInstance().GetWeaponReloadType(fireType).equiptIK;
            Invoke("EnableIK", playerInventory.isAimingWeapon? ikDelay:ikNormalDelay);
            playerAnimator.SetBool("Arm Lock", false);
        }else if (playerInventory.isAimingWeapon)
        {
            ForceIK(true);
        }
        else
        {
            DisableIK(true);
        }
        if (weaponType == WeaponType.OneHanded)
        {
            SetArmState();
        }
        Invoke("WeaponEquipted", unHolsterTime);
        isHolsted = false;
    }

    /// <summary>
    /// Reports equip completion only while a weapon switch is in progress and only on the local
    /// player.
    /// </summary>
    public void FreeArm()
    {
        if (playerInventory.isSwitchingWeapon)
        {
            if (playerController.isLocal)
            {
                playerInventory.WeaponEquipted();
            }
        }
    }

    /// <summary>
    /// Priority order: a reload leaves the arm as is, climbing (current or next) empties the arm,
    /// aiming uses Aim_, and anything else uses Hold_.
    /// </summary>
    public void SetArmState()
    {
        if (gun.isReloading())
        {
            return;
        }
        PlayerController.AbilityType cType = playerController.currentAbilityType;
        PlayerController.AbilityType nType = playerController.nextAbilityType;

        if (nType == PlayerController.AbilityType.Climb||cType == PlayerController.AbilityType.Climb)
        {
            playerAnimator.CrossFade("Arm Empty", .1f, 1);
            return;
        }
        if (isAiming)
        {
            playerAnimator.CrossFade("Aim_" + weaponType.ToString(), .2f, 1);
            return;

        }

        bool safeLed = false;
        // Together the two lines reduce to the next ability being Cover, whatever the current one
        // is.
        safeLed = cType == PlayerController.AbilityType.Cover&& nType == PlayerController.AbilityType.Cover;
        safeLed |= cType != PlayerController.AbilityType.Cover && nType == PlayerController.AbilityType.Cover;
        
        string no_lhand = "";
        if (weaponType == WeaponType.OneHanded && safeLed)//Hide left hand from the hips animation if sleeping the hand
        {
            if (!usesIK)
                no_lhand = "0_";
        }

        // Example: a one-handed weapon without usesIK entering cover plays Hold_0_OneHanded;
        // otherwise it plays Hold_OneHanded.
        playerAnimator.CrossFade("Hold_" + no_lhand + weaponType.ToString(), .2f, 1);
    }

    void WeaponEquipted()
    {
        
        if (weaponType == WeaponType.TwoHanded) {
            SetArmState();
        }
        if (playerController.isLocal)
        {
            playerInventory.WeaponEquipted();
        }
    }

    public void CancelReload()
    {
        if (gun.isReloading())
        {
            gun.cancelReload();
        }
    }

    /// <summary>
    /// Resets the gun and holsters the weapon; attached parts and their stat changes stay.
    /// </summary>
    public void ResetWeapon()
    {
        gun.ResetWeapon();
        holster();
    }

    #region attachments

    bool FireWeapon(bool skipRay = false)
    {
        return gun.Fire(skipRay);
    }

    /// <summary>
    /// The old part's stat is removed with sign -1 before the new one is applied. For example,
    /// swapping a Damage +5 part for a +3 one changes weaponDamage by -5 and then +3. The key
    /// "None" removes the part's model, or for Camo restores the weapon's base material. Stats
    /// change only once the gun has been set.
    /// </summary>
    public void AddPart(WeaponPartType partToAdd,string key,string _weaponID="")
    {
        if (parts == null)
        {
            parts = new Dictionary<WeaponPartType, GameObject>();
            partKeys = new Dictionary<WeaponPartType, string>();
        }

        if (string.IsNullOrEmpty(_weaponID)) {
            _weaponID = weaponID;
        }

        if (gun != null && partKeys.TryGetValue(partToAdd, out string oldKey))
            UpdateWeaponStat(WeaponPartViewHolderManager.GetInstance().GetWeaponStat(partToAdd, oldKey), -1);
        // Stored even for "None"; UpdateWeaponStat returns early on a null stat.
        partKeys[partToAdd] = key;

        if (key == "None")
        {
            if (partToAdd != WeaponPartType.Camo)
            {
                if (parts.ContainsKey(partToAdd))
                {
                    Destroy(parts[partToAdd]);
                    parts.Remove(partToAdd);
                    if (partToAdd == WeaponPartType.Sight)
                        hasScope = false;
                }
            }
            else
            {
                if (weaponModel.GetComponent<MeshRenderer>())
                {
                    Material mat = WeaponViewManager.GetInstance().GetWeaponMaterial(_weaponID);
                    weaponModel.GetComponent<MeshRenderer>().material = mat;
                }
            }
            return;
        }
        if (gun != null)
            UpdateWeaponStat(WeaponPartViewHolderManager.GetInstance().GetWeaponStat(partToAdd, key));
        switch (partToAdd)
        {
            case WeaponPartType.Camo:

                if (weaponModel.GetComponent<MeshRenderer>())
                {
                    Material mat = WeaponPartViewHolderManager.GetInstance().GetPartMaterial(partToAdd, key);
                    weaponModel.GetComponent<MeshRenderer>().material = mat;
                }
                break;
            case WeaponPartType.Muzzle:
            case WeaponPartType.Sight:
            case WeaponPartType.Grip:



                if(partToAdd == WeaponPartType.Sight)
                    hasScope = true;

                // Two arguments resolve to the private overload, because C# prefers a candidate
                // that needs no default arguments, so this is not recursion.
                AddPart(partToAdd, key);
                break;



        }
    }

    /// <summary>
    /// Destroys any existing model for this part type first, so AddPartInPoint's Dictionary.Add
    /// never hits a duplicate key.
    /// </summary>
    void AddPart(WeaponPartType partToAdd,string key)
    {
        GameObject _obj = WeaponPartViewHolderManager.GetInstance().GetPartGameObject(partToAdd, key);
        if (parts.ContainsKey(partToAdd))
        {
            Destroy(parts[partToAdd]);
            parts.Remove(partToAdd);
        }
        AddPartInPoint(partToAdd, _obj);
    }

    /// <summary>
    /// Destroys and forgets the part models only; partKeys and the stat changes already applied are
    /// left alone.
    /// </summary>
    public void ClearParts(){
        if(parts != null){
            foreach(KeyValuePair<WeaponPartType,GameObject> obj in parts)
            {
                Destroy(obj.Value);
            }
            parts.Clear();
        }
    }

    /// <summary>
    /// A sign of -1 undoes an earlier application. Recoil is subtracted, so a positive value lowers
    /// kickAmount. Damage and Capacity truncate the value to int. Silencer sets fixed audio values
    /// that the sign does not undo.
    /// </summary>
    void UpdateWeaponStat(WeaponStat weaponStat, int sign = 1)
    {
        if (weaponStat == null)
        {
            return;
        }
        switch (weaponStat.statsToUpdate)
        {
            case WeaponStatList.None:
                break;
            case WeaponStatList.Damage:
                gun.gunData.weaponDamage += sign * (int)weaponStat.value;
                break;
            case WeaponStatList.FireRate:
                gun.gunData.fireRate += sign * weaponStat.value;
                break;
            case WeaponStatList.Recoil:
                gun.gunData.kickAmount -= sign * weaponStat.value;
                break;
            case WeaponStatList.Range:
                gun.gunData.range += sign * weaponStat.value;
                break;
            case WeaponStatList.Accuracy:
                gun.gunData.accuracy += sign * weaponStat.value;
                break;
            case WeaponStatList.Capacity:
                gun.gunData.capacity += sign * (int)weaponStat.value;
                break;
            case WeaponStatList.Silencer:
                GetComponent<AudioSource>().pitch = 1;
                GetComponent<AudioSource>().volume = .5f;
                GetComponent<AudioSource>().maxDistance = 20;
                break;

        }
    }

    /// <summary>
    /// With no mount point for the type, a warning is logged and the part is neither created nor
    /// tracked in parts.
    /// </summary>
    void AddPartInPoint(WeaponPartType partToAdd,GameObject _obj)
    {
        if (partLocation.ContainsKey(partToAdd))
        {
            GameObject go = Instantiate(_obj);
            if (go == null)
            {
                Debug.LogWarning("GameObject does not exist!");
                return;
            }
            go.transform.SetParent(partLocation[partToAdd], false);
            parts.Add(partToAdd, go);
        }
        else
        {
            // Handle the case where the key is not found
            Debug.LogWarning("Key not found: " + partToAdd);
        }
    }
    /// <summary>
    /// Inspector button that fills partLocation from the children of the model's first child whose
    /// names contain Grip, Muzzle or Sight. Camo children are skipped. Dictionary.Add throws on a
    /// repeated type, including when the button is run twice.
    /// </summary>
    [Button]
    void GetAttachment()
    {
        if (partLocation == null)
        {
            partLocation = new Dictionary<WeaponPartType, Transform>();
        }
        for (int i = 0; i < weaponModel.transform.GetChild(0).childCount; i++)
        {
            Transform child = weaponModel.transform.GetChild(0).GetChild(i);
            if (child.name.Contains(WeaponPartType.Camo.ToString()))
            {
                continue;
            }
            if (child.name.Contains(WeaponPartType.Grip.ToString()))
            {
                partLocation.Add(WeaponPartType.Grip, child);
            }
            else if (child.name.Contains(WeaponPartType.Muzzle.ToString()))
            {
                partLocation.Add(WeaponPartType.Muzzle, child);
            }
            else if (child.name.Contains(WeaponPartType.Sight.ToString()))
            {
                partLocation.Add(WeaponPartType.Sight, child);
            }
        }
    }

    [Serializable]
    public class WeaponLocalPoint{
        public Vector3 position;
        public Vector3 eulerAngle;
    }
    #endregion

    /// <summary>
    /// Cancels every name-based timer this class schedules; renaming any of those methods breaks
    /// both the Invoke and the cancel.
    /// </summary>
    public void CancelAllIKInvoke()
    {
        CancelInvoke("WeaponEquipted");
        CancelInvoke("unHolster");
        CancelInvoke("EnableIK");
        CancelInvoke("ProxyReloaded");
        playerAnimator.UnlockHandIK();
        playerAnimator.SetHandIK(false, true);
    }

    #region enums
    /// <summary>
    /// Names are joined into animation state names such as Shoot_Rifle and Reload_Pistol, so
    /// renaming a value requires matching animator states.
    /// </summary>
    public enum FireType
    {
        Revolver, Pistol, Rifle, Shotgun
    }
    /// <summary>
    /// Keys into weaponLocalPoints; Aiming is the fallback entry that SetWeaponPosition relies on.
    /// </summary>
    public enum WeaponPosition
    {
        Default, Aiming, AimingRight, AimingLeft
    }
    #endregion

}
