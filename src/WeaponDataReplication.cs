/*
 * Two serializable records for a player's weapon choice. WeaponIndexSelection turns the primary
 * and secondary indices into weapon IDs through WeaponManager. WeaponNetworkData holds one byte
 * per attachment slot.
 */
using System;

[Serializable]
public class WeaponIndexSelection
{
    public int selectedPrimaryWeaponIndex;
    public int selectedSecondaryWeaponIndex;

    /// <summary>
    /// Needs the WeaponManager singleton. The second argument to GetWeapon is true for the primary
    /// index and false for the secondary one.
    /// </summary>
    public WeaponSelection GetSaveData()
    {
        WeaponSelection saveData = new WeaponSelection();

        saveData.primarySelection = Singleton<WeaponManager>.GetInstance().GetWeapon(selectedPrimaryWeaponIndex, true).weaponID;
        saveData.secondarySelection = Singleton<WeaponManager>.GetInstance().GetWeapon(selectedSecondaryWeaponIndex, false).weaponID;

        return saveData;
    }
}

[Serializable]
public class WeaponNetworkData
{
    /// <summary>
    /// All four slots start at 200 rather than 0.
    /// </summary>
    public byte selectedCamo = 200;
    public byte selectedMuzzle = 200;
    public byte selectedSight = 200;
    public byte selectedGrip = 200;
}
