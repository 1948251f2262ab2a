/*
 * Serializable records for weapon progress, per-weapon title data with cost and level
 * requirements, the selected loadout, and per-weapon part lists split into primary and secondary.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WeaponData
{
    public string weaponID;
    public bool unlocked;
    public int weaponXP;
}

[System.Serializable]
public class WeaponTitleData
{
    public string weaponID;

    public int weaponCost;
    public int requiredUserLevel;
    public GunData weaponGunData;
    /// <summary>
    /// Defaults to 1, so a weapon counts as enabled unless the data says otherwise.
    /// </summary>
    public byte enabled = 1;
}

[System.Serializable]
public class WeaponSaveTitleData
{
    public List<WeaponTitleData> primaryWeaponData;
    public List<WeaponTitleData> secondaryWeaponData;
    /// <summary>
    /// Holds a part holder reference alongside the primary and secondary weapon lists.
    /// </summary>
    public WeaponPartViewHolderManager partHolder;
}



[System.Serializable]
public class WeaponSaveData
{
    public WeaponSelection selectedWeapons;
}

[System.Serializable]
public class WeaponPartData
{
    public string id;
    public List<WeaponPartComponentSaveData> wep_PCSD;
}

[System.Serializable]
public class WeaponPartUserSaveData
{
    /// <summary>
    /// The p and s lists hold part data for primary and secondary weapons, each keyed by id.
    /// </summary>
    public List<WeaponPartData> pPartData;
    public List<WeaponPartData> sPartData;
}

[System.Serializable]
public class WeaponGunData
{
    public string weaponID;
    public GunData GunData;
}
