/*
 * Serializable weapon stat containers: a catalog entry with unlock fields, an ObscuredTypes copy
 * of the stats, the plain GunData with display-score helpers, and small save and ownership
 * records.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class WeaponCatalogData
{
    public int enabled = 0;
    public int requiredUserLevel = 1;

    public int weaponDamage = 10;
    public int capacity = 50;
    public int ammoReserve = 200;
    public float fireRate = 0.1f;
    public float range = 80;

    
    public float kickAmount = 10;
    public float spreadPerShot = 1;
    public float reloadTime = 2.5f;
    [Header("Animation")]
    public float additiveWeight = 1;

    [Header("Accuracy")]
    public float minSpread = 3f;
    public float maxSpread = 30f;
    public float accuracy = 1f;

    public int seed = 12;

    [Header("Shotgun")]
    public int pelletCount = 8;


}

[System.Serializable]
public class EncrpytedGunData
{
    public ObscuredInt weaponDamage = 10;
    public ObscuredInt capacity = 50;
    public ObscuredInt ammoReserve = 200;

    [Space(1)]
    public ObscuredFloat fireRate = 0.1f;
    public ObscuredFloat range = 80;

    public ObscuredFloat kickAmount = 10;
    public ObscuredFloat spreadPerShot = 1;
    public ObscuredFloat reloadTime = 2.5f;

    [Header("Accuracy")]
    [Space(1)]
    public ObscuredFloat minSpread = 3f;
    public ObscuredFloat maxSpread = 30f;
    public ObscuredFloat accuracy = 1f;
    public ObscuredInt seed = 12;

    [Space(1)]
    [Header("Shotgun")]
    public ObscuredInt pelletCount = 8;

}



[System.Serializable]
public class GunData
{
    public int weaponDamage = 10;
    public int capacity = 50;
    public int ammoReserve = 200;

    [Space(1)]
    public float fireRate = 0.1f;
    public float range = 80;

    public float kickAmount = 10;
    public float spreadPerShot = 1;
    public float reloadTime = 2.5f;

    [Space(1)]
    [Header("Animation")]
    public float additiveWeight = 1;

    [Header("Accuracy")]
    [Space(1)]
    public float minSpread = 3f;
    public float maxSpread = 30f;
    public float accuracy = 1f;

    public int seed = 12;

    [Space(1)]
    [Header("Shotgun")]
    public int pelletCount = 8;

    /// <summary>
    /// Scores damage as a percentage of 60, adding 5 per pellet for multi-pellet guns, e.g. 10
    /// damage and 8 pellets gives (10+40)/60*100 ≈ 83.3.
    /// </summary>
    public float getDamageStats(float extra = 0)
    {
        if (pelletCount > 1)
        {
            return ((weaponDamage + (pelletCount * 5)) + extra) / 60f * 100;
        }

        return ((weaponDamage + extra) / 60f * 100);

    }

    /// <summary>
    /// Lower kick scores higher, and extra is subtracted from the kick. With more than one pellet,
    /// a kick of 3.5 gives (2-1)*100 = 100; with one pellet, a kick of 0.1 gives 0.5/0.65*100 ≈
    /// 76.9.
    /// </summary>
    public float getRecoilStats(float extra = 0)
    {
        if (pelletCount > 1)
        {
            return (2 - ((kickAmount - extra) / 3.5f)) * 100;
        }

        return ((0.6f - (kickAmount - extra)) / 0.65f) * 100;
    }

    /// <summary>
    /// A shorter delay between shots scores higher, e.g. fireRate 0.1 gives (1.15/2)*100 = 57.5.
    /// </summary>
    public float getFireRateStats(float extra = 0)
    {
        return ((1.25f - (fireRate)) / 2) * 100;
    }

    /// <summary>
    /// Scores range against 125, e.g. 80 gives 64.
    /// </summary>
    public float getRangeStats(float extra = 0)
    {
        return (range / 125f) * 100;
    }

    /// <summary>
    /// Accuracy 1 gives 100.
    /// </summary>
    public float getAccuracyStats(float extra = 0)
    {
        return (accuracy + extra) * 100;
    }

    public float getCapacityStats(float extra = 0)
    {
        // Scores capacity against 60, e.g. 50 gives about 83.3.
        return ((capacity + extra) / 60f) * 100;
    }
}

[System.Serializable]
public class GunSaveData
{
    public string ID;
    public GunData data;
}

[System.Serializable]
public class WeaponItem
{
    public string ID;
    public bool hasItem;

    /// <summary>
    /// Records the ID and marks the item as owned.
    /// </summary>
    public void SetItem(string _ID)
    {
        ID = _ID;
        hasItem = true;
    }
}
