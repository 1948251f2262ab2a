using System;
using System.Collections.Generic;

/// <summary>
/// A weapon of the catalog with the account's state of it: owned (unlocked), its XP and level, the
/// PlayFab item instance id that the match statistics credit the XP to, and its parts.
/// </summary>
[Serializable]
public class Weapon
{
    public string weaponID;
    public int weaponCost;
    public int requiredUserLevel;
    public byte enabled = 1;
    public GunData gunData;

    public bool unlocked;
    public int weaponXP;
    public string instanceID = string.Empty;

    public List<WeaponPartComponent> weaponPartsComponents = new List<WeaponPartComponent>();

    public int Level
    {
        get
        {
            return UserManager.GetLevelForExperience(weaponXP);
        }
    }

    public WeaponPartComponent GetPartComponent(WeaponPartType partType)
    {
        for (int i = 0; i < weaponPartsComponents.Count; i++)
        {
            if (weaponPartsComponents[i].partType == partType)
            {
                return weaponPartsComponents[i];
            }
        }
        return null;
    }

    /// <summary>
    /// One component per part type, each with nothing unlocked or selected.
    /// </summary>
    public void ResetParts()
    {
        weaponPartsComponents = new List<WeaponPartComponent>();
        foreach (WeaponPartType partType in Enum.GetValues(typeof(WeaponPartType)))
        {
            weaponPartsComponents.Add(new WeaponPartComponent(partType));
        }
    }

    public void LoadPartSaveData(WeaponPartData partData)
    {
        ResetParts();
        if (partData == null || partData.wep_PCSD == null)
        {
            return;
        }
        for (int i = 0; i < partData.wep_PCSD.Count; i++)
        {
            WeaponPartComponent component = GetPartComponent(partData.wep_PCSD[i].partType);
            component.LoadSaveData(partData.wep_PCSD[i]);
        }
    }

    /// <summary>
    /// The catalog values of the title data.
    /// </summary>
    public void LoadTitleData(WeaponTitleData titleData)
    {
        weaponID = titleData.weaponID;
        weaponCost = titleData.weaponCost;
        requiredUserLevel = titleData.requiredUserLevel;
        enabled = titleData.enabled;
        gunData = titleData.weaponGunData;
    }

    public WeaponData ToSaveData()
    {
        return new WeaponData()
        {
            weaponID = weaponID,
            unlocked = unlocked,
            weaponXP = weaponXP
        };
    }

    public WeaponPartData GetPartSaveData()
    {
        return new WeaponPartData()
        {
            id = weaponID,
            wep_PCSD = weaponPartsComponents.ConvertAll<WeaponPartComponentSaveData>(component => component.ToSaveData())
        };
    }

    public WeaponTitleData GetTitleData()
    {
        return new WeaponTitleData()
        {
            weaponID = weaponID,
            weaponCost = weaponCost,
            requiredUserLevel = requiredUserLevel,
            weaponGunData = gunData,
            enabled = enabled
        };
    }
}
