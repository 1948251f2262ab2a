using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The weapons of the game and the account's state of them. The catalog (primary and secondary
/// lists with their GunData) is set in the inspector and replaced weapon by weapon from the title
/// data "WeaponTitleData" at login. The account's side comes from the login's data load: owned
/// weapons with their XP and item instance id (PlayFab inventory items of class "WEAPON"), the
/// selected primary and secondary weapon and the parts (user data). Selecting saves through
/// RougeGameManager.Save and raises onWeaponSelect; guests may look but not change anything.
/// </summary>
public class WeaponManager : Singleton<WeaponManager>
{
    [FoldoutGroup("Catalog")]
    public WeaponList primaryWeapons;
    [FoldoutGroup("Catalog")]
    public WeaponList secondaryWeapons;

    /// <summary>
    /// (weaponID, isPrimary) of a newly selected weapon.
    /// </summary>
    public event Action<string, bool> onWeaponSelect;

    private string selectedPrimaryID;
    private string selectedSecondaryID;
    private Dictionary<string, ItemInstance> ownedWeapons;
    private WeaponPartUserSaveData partSaveData;

    protected override void SingletonAwake()
    {
        if (primaryWeapons == null)
        {
            primaryWeapons = new WeaponList();
        }
        if (secondaryWeapons == null)
        {
            secondaryWeapons = new WeaponList();
        }
        if (primaryWeapons.weapons == null)
        {
            primaryWeapons.weapons = new List<Weapon>();
        }
        if (secondaryWeapons.weapons == null)
        {
            secondaryWeapons.weapons = new List<Weapon>();
        }
        ClearUserData();
    }

    #region Loading
    /// <summary>
    /// Title data "WeaponTitleData" (the JSON of WeaponSaveTitleData): each listed weapon's catalog
    /// values replace those of the weapon with its ID, and unknown IDs are added.
    /// </summary>
    public void LoadTitleData(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        WeaponSaveTitleData titleData = JsonUtility.FromJson<WeaponSaveTitleData>(json);
        LoadTitleData(primaryWeapons, titleData.primaryWeaponData);
        LoadTitleData(secondaryWeapons, titleData.secondaryWeaponData);
        ApplyUserData();
    }

    private void LoadTitleData(WeaponList list, List<WeaponTitleData> titleData)
    {
        if (titleData == null)
        {
            return;
        }
        for (int i = 0; i < titleData.Count; i++)
        {
            Weapon weapon = FindWeapon(list, titleData[i].weaponID);
            if (weapon == null)
            {
                weapon = new Weapon();
                list.weapons.Add(weapon);
            }
            weapon.LoadTitleData(titleData[i]);
        }
    }

    /// <summary>
    /// Title data "WeaponPartTitleData" (the JSON of PartTitleSaveData): the parts' levels and prices.
    /// </summary>
    public void LoadPartTitleData(string json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        PartTitleSaveData titleData = JsonUtility.FromJson<PartTitleSaveData>(json);
        WeaponPartViewHolderManager.GetInstance().LoadTitleData(titleData.weaponViewParts);
    }

    /// <summary>
    /// The account's inventory: its "WEAPON" items are the owned weapons, with their XP in the
    /// custom data "XP".
    /// </summary>
    public void LoadInventory(List<ItemInstance> inventory)
    {
        ownedWeapons.Clear();
        if (inventory != null)
        {
            for (int i = 0; i < inventory.Count; i++)
            {
                if (inventory[i].ItemClass == CatalogClass.WEAPON)
                {
                    ownedWeapons[inventory[i].ItemId] = inventory[i];
                }
            }
        }
        ApplyUserData();
    }

    /// <summary>
    /// The account's user data: the selected weapons (defaults as NewUserData says) and the parts
    /// (compressed JSON of WeaponPartUserSaveData).
    /// </summary>
    public void LoadUserData(Dictionary<string, UserDataRecord> data)
    {
        NewUserData newUserData = new NewUserData();
        selectedPrimaryID = GetUserData(data, userDataType.PrimaryWeapon, newUserData.SelectedPrimaryWeaponID);
        selectedSecondaryID = GetUserData(data, userDataType.SecondaryWeapon, newUserData.SelectedSecondaryWeaponID);

        string parts = GetUserData(data, userDataType.WeaponParts, string.Empty);
        partSaveData = string.IsNullOrEmpty(parts) ? null : JsonUtility.FromJson<WeaponPartUserSaveData>(StringCompression.DecompressString(parts));
        ApplyUserData();
    }

    private static string GetUserData(Dictionary<string, UserDataRecord> data, string key, string defaultValue)
    {
        if (data == null || !data.ContainsKey(key) || data[key] == null || string.IsNullOrEmpty(data[key].Value))
        {
            return defaultValue;
        }
        return data[key].Value;
    }

    /// <summary>
    /// Puts the loaded account state on the catalog's weapons.
    /// </summary>
    private void ApplyUserData()
    {
        ApplyUserData(primaryWeapons.weapons, partSaveData == null ? null : partSaveData.pPartData);
        ApplyUserData(secondaryWeapons.weapons, partSaveData == null ? null : partSaveData.sPartData);
    }

    private void ApplyUserData(List<Weapon> weapons, List<WeaponPartData> partData)
    {
        for (int i = 0; i < weapons.Count; i++)
        {
            Weapon weapon = weapons[i];
            ItemInstance item;
            if (ownedWeapons.TryGetValue(weapon.weaponID, out item))
            {
                int xp = 0;
                if (item.CustomData != null && item.CustomData.ContainsKey("XP"))
                {
                    int.TryParse(item.CustomData["XP"], out xp);
                }
                weapon.unlocked = true;
                weapon.weaponXP = xp;
                weapon.instanceID = item.ItemInstanceId;
            }
            else
            {
                weapon.unlocked = false;
                weapon.weaponXP = 0;
                weapon.instanceID = string.Empty;
            }

            WeaponPartData weaponPartData = partData == null ? null : partData.Find(data => data.id == weapon.weaponID);
            weapon.LoadPartSaveData(weaponPartData);
        }
    }

    /// <summary>
    /// Forgets the user's weapons, selections and parts.
    /// </summary>
    public void Logout()
    {
        ClearUserData();
    }

    private void ClearUserData()
    {
        NewUserData newUserData = new NewUserData();
        selectedPrimaryID = newUserData.SelectedPrimaryWeaponID;
        selectedSecondaryID = newUserData.SelectedSecondaryWeaponID;
        ownedWeapons = new Dictionary<string, ItemInstance>();
        partSaveData = null;
        ApplyUserData();
    }
    #endregion

    #region Weapons
    private static Weapon FindWeapon(WeaponList list, string weaponID)
    {
        return list.weapons.Find(weapon => weapon.weaponID == weaponID);
    }

    private WeaponList GetList(bool isPrimary)
    {
        return isPrimary ? primaryWeapons : secondaryWeapons;
    }

    /// <summary>
    /// The weapon of either list with this ID (also for other players' weapons); null if unknown.
    /// </summary>
    public Weapon GetWeapon(string weaponID)
    {
        Weapon weapon = FindWeapon(primaryWeapons, weaponID);
        return weapon != null ? weapon : FindWeapon(secondaryWeapons, weaponID);
    }

    public Weapon GetWeapon(int index, bool isPrimary)
    {
        return GetList(isPrimary).weapons[index];
    }

    /// <summary>
    /// The enabled weapons of the primary or the secondary list.
    /// </summary>
    public List<Weapon> GetWeapons(bool isPrimary)
    {
        return GetList(isPrimary).weapons.FindAll(weapon => weapon.enabled == 1);
    }

    /// <summary>
    /// The selected weapon; the list's first weapon if the selected ID is not in it.
    /// </summary>
    public Weapon GetSelectedWeapon(bool isPrimary)
    {
        WeaponList list = GetList(isPrimary);
        Weapon weapon = FindWeapon(list, isPrimary ? selectedPrimaryID : selectedSecondaryID);
        return weapon != null ? weapon : list.weapons[0];
    }

    public bool isSelected(string weaponID, bool isPrimary)
    {
        return GetSelectedWeapon(isPrimary).weaponID == weaponID;
    }

    /// <summary>
    /// Makes an owned weapon of that list the selected one, saves it and raises onWeaponSelect.
    /// Refused (false) for guests and for weapons not owned or not in the list.
    /// </summary>
    public bool SelectWeapon(string weaponID, bool isPrimary)
    {
        Weapon weapon = FindWeapon(GetList(isPrimary), weaponID);
        if (UserManager.isGuestAccount || weapon == null || !weapon.unlocked)
        {
            return false;
        }

        if (isPrimary)
        {
            selectedPrimaryID = weaponID;
        }
        else
        {
            selectedSecondaryID = weaponID;
        }
        RougeGameManager.GetInstance().Save(isPrimary ? UserDataType.primaryWeapon : UserDataType.SecondaryWeapon);

        if (onWeaponSelect != null)
        {
            onWeaponSelect(weaponID, isPrimary);
        }
        return true;
    }
    #endregion

    #region Parts
    public bool isPartSelected(string weaponID, WeaponPartType partType, string partName)
    {
        Weapon weapon = GetWeapon(weaponID);
        return weapon != null && weapon.GetPartComponent(partType).selectedPart == partName;
    }

    /// <summary>
    /// Puts an unlocked part (or "None") on an owned weapon and saves the parts. Refused (false)
    /// for guests, unknown or locked parts and weapons not owned.
    /// </summary>
    public bool SelectPart(string weaponID, WeaponPartType partType, string partName)
    {
        Weapon weapon = GetWeapon(weaponID);
        if (UserManager.isGuestAccount || weapon == null || !weapon.unlocked)
        {
            return false;
        }
        WeaponPartComponent component = weapon.GetPartComponent(partType);
        if (!component.hasPart(partName) || !component.isUnlocked(partName))
        {
            return false;
        }

        component.selectedPart = partName;
        RougeGameManager.GetInstance().Save(UserDataType.WeaponParts);
        return true;
    }

    /// <summary>
    /// Buys a part of an owned weapon with cash ("CA", the part's Cost, needs the weapon's level to
    /// reach the part's WeaponLevel) or gold ("GO", the Cost converted, any level). Returns true
    /// when the charge was sent: the part is unlocked and saved once the account is charged, then
    /// onSuccess runs. Otherwise onFail gets the PurchaseObject.ErrorType (and false: not a PlayFab
    /// error) and the result is false; guests get only false.
    /// </summary>
    public bool UnlockPart(string weaponID, WeaponPartType partType, string partName, string currency, Action onSuccess, Action<int, bool> onFail)
    {
        if (UserManager.isGuestAccount)
        {
            return false;
        }

        Weapon weapon = GetWeapon(weaponID);
        WeaponViewPart viewPart = WeaponPartViewHolderManager.GetInstance().GetPartWeaponViewPart(partType, partName);
        if (weapon == null || !weapon.unlocked || viewPart == null || !weapon.GetPartComponent(partType).hasPart(partName))
        {
            return PurchaseFailed(onFail, PurchaseObject.ErrorType.NotFound);
        }

        WeaponPartComponent component = weapon.GetPartComponent(partType);
        if (component.isUnlocked(partName))
        {
            return PurchaseFailed(onFail, PurchaseObject.ErrorType.WrongParameter);
        }

        int cost;
        if (currency == VirtualCurrency.Cash)
        {
            if (weapon.Level < viewPart.WeaponLevel)
            {
                return PurchaseFailed(onFail, PurchaseObject.ErrorType.InsufficientLevel);
            }
            cost = viewPart.Cost;
        }
        else if (currency == VirtualCurrency.Gold)
        {
            cost = VirtualCurrency.CashToGold(viewPart.Cost);
        }
        else
        {
            return PurchaseFailed(onFail, PurchaseObject.ErrorType.WrongParameter);
        }

        if (!UserManager.GetInstance().canBuy(currency, cost))
        {
            return PurchaseFailed(onFail, PurchaseObject.ErrorType.InsufficientFunds);
        }

        // The charge's answer asks for the parts to be saved (after a short delay) before it calls
        // back, so the unlock made here is in that save.
        NetworkConnector.GetInstance().removeVirtualCurrency(() =>
        {
            component.Unlock(partName);
            if (onSuccess != null)
            {
                onSuccess();
            }
        }, currency, cost, UserDataType.WeaponParts);
        return true;
    }

    private static bool PurchaseFailed(Action<int, bool> onFail, PurchaseObject.ErrorType errorType)
    {
        if (onFail != null)
        {
            onFail((int)errorType, false);
        }
        return false;
    }
    #endregion

    #region Saving
    /// <summary>
    /// The value saved as "SelectedPrimaryWeaponID" / "SelectedSecondaryWeaponID".
    /// </summary>
    public string GetUserSaveData(bool isPrimary)
    {
        return GetSelectedWeapon(isPrimary).weaponID;
    }

    /// <summary>
    /// The JSON of WeaponPartUserSaveData, saved (compressed) as "UserWeaponPartData".
    /// </summary>
    public string GetPartSaveData()
    {
        WeaponPartUserSaveData saveData = new WeaponPartUserSaveData()
        {
            pPartData = primaryWeapons.ToPartSaveData(),
            sPartData = secondaryWeapons.ToPartSaveData()
        };
        return JsonUtility.ToJson(saveData);
    }
    #endregion
}
