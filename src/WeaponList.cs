/*
 * Serializable wrapper around a list of Weapon objects that projects it into other shapes: save
 * data, part save data, title data and a list of weapon IDs. Each conversion keeps list order and
 * yields one output per weapon.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WeaponList 
{
    public List<Weapon> weapons;
    
    /// <summary>
    /// weapons must be non-null; an empty list gives empty results.
    /// </summary>
    public List<WeaponData> ToSaveData()
    {
        return weapons.ConvertAll<WeaponData>(weapon => weapon.ToSaveData());
    }
    
    public List<WeaponPartData> ToPartSaveData()
    {
        return weapons.ConvertAll<WeaponPartData>(weapon => weapon.GetPartSaveData());
    }

    public List<WeaponTitleData> ToTitileData()
    {
        return weapons.ConvertAll<WeaponTitleData>(weapon => weapon.GetTitleData());
    }

    public WeaponLocalList ToWeaponLocalList()
    {
        WeaponLocalList localList = new WeaponLocalList();

        localList.localWeaponID = weapons.ConvertAll<string>(weapon => weapon.weaponID);
        return localList;
    }
}
