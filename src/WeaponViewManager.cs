using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How each weapon looks in the menu: its preview model (a prefab carrying WeaponObject), its icon
/// and its default material (the one a weapon wears without a camo).
/// </summary>
public class WeaponViewManager : Singleton<WeaponViewManager>
{
    public List<WeaponView> weaponViews = new List<WeaponView>();

    public WeaponView GetWeaponView(string weaponID)
    {
        return weaponViews.Find(view => view.weaponID == weaponID);
    }

    public Material GetWeaponMaterial(string weaponID)
    {
        WeaponView view = GetWeaponView(weaponID);
        return view == null ? null : view.defaultMaterial;
    }

    public GameObject GetWeaponPrefab(string weaponID)
    {
        WeaponView view = GetWeaponView(weaponID);
        return view == null ? null : view.weaponPrefab;
    }

    public Sprite GetWeaponIcon(string weaponID)
    {
        WeaponView view = GetWeaponView(weaponID);
        return view == null ? null : view.icon;
    }

    [Serializable]
    public class WeaponView
    {
        public string weaponID;
        public GameObject weaponPrefab;
        public Sprite icon;
        public Material defaultMaterial;
    }
}
