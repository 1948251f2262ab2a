/*
 * Serializable holder for weapon ID strings, as built by WeaponList.ToWeaponLocalList.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WeaponLocalList
{
    public List<string> localWeaponID;
}
