/*
 * Pairs the primary and secondary weapon ID lists in one serializable record.
 */
using System;

[Serializable]
public class WeaponLocalListSaveData
{
    public WeaponLocalList primaryWeaponList;
    public WeaponLocalList secondaryWeaponList;
}
