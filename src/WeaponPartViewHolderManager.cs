using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What each weapon part is made of: its stat change, prefab or camo material, icon, and the
/// weapon level and cash cost it is sold at (the last two replaced by the title data
/// "WeaponPartTitleData" at login). Parts are found by type and name.
/// </summary>
public class WeaponPartViewHolderManager : Singleton<WeaponPartViewHolderManager>
{
    public List<WeaponViewPart> weaponViewParts = new List<WeaponViewPart>();

    public WeaponViewPart GetPartWeaponViewPart(WeaponPartType partType, string partName)
    {
        for (int i = 0; i < weaponViewParts.Count; i++)
        {
            if (weaponViewParts[i].partType == partType && weaponViewParts[i].getName() == partName)
            {
                return weaponViewParts[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The part's stat change; null when the part is unknown or changes no stat.
    /// </summary>
    public WeaponStat GetWeaponStat(WeaponPartType partType, string partName)
    {
        WeaponViewPart viewPart = GetPartWeaponViewPart(partType, partName);
        return viewPart == null ? null : viewPart.statsUpdater;
    }

    public Material GetPartMaterial(WeaponPartType partType, string partName)
    {
        WeaponViewPart viewPart = GetPartWeaponViewPart(partType, partName);
        return viewPart == null ? null : viewPart.material;
    }

    public GameObject GetPartGameObject(WeaponPartType partType, string partName)
    {
        WeaponViewPart viewPart = GetPartWeaponViewPart(partType, partName);
        return viewPart == null ? null : viewPart.gameObject;
    }

    public Sprite GetPartIcon(WeaponPartType partType, string partName)
    {
        WeaponViewPart viewPart = GetPartWeaponViewPart(partType, partName);
        return viewPart == null ? null : viewPart.icon;
    }

    /// <summary>
    /// Sets WeaponLevel and Cost of the parts named in the title data.
    /// </summary>
    public void LoadTitleData(List<WeaponViewPartTitleData> titleData)
    {
        if (titleData == null)
        {
            return;
        }
        for (int i = 0; i < titleData.Count; i++)
        {
            for (int j = 0; j < weaponViewParts.Count; j++)
            {
                if (weaponViewParts[j].getName() == titleData[i].Name)
                {
                    weaponViewParts[j].WeaponLevel = titleData[i].WeaponLevel;
                    weaponViewParts[j].Cost = titleData[i].Cost;
                }
            }
        }
    }
}
