/*
 * Inspector-facing descriptions of weapon attachments. PartView keeps one name field per part type
 * and uses Odin ShowIf to show only the field that matches partType. Those fields offer names from
 * WeaponPartList dropdowns. The single-type view classes each wrap one dropdown name.
 * WeaponViewPart ties a PartView to stats, an object or material, an icon and a cost, and turns
 * these into WeaponViewPartTitleData for PartTitleSaveData lists.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class PartView
{
    /// <summary>
    /// Odin finds these arrays and the isX methods by their string names, so renaming them breaks
    /// the dropdowns and visibility without a compile error.
    /// </summary>
    public static string[] CamoList = WeaponPartList.CamoList;
    public static string[] MuzzleList= WeaponPartList.MuzzleList;
    public static string[] SightList= WeaponPartList.SightList;
    public static string[] GripList= WeaponPartList.GripList;
    
    [Space(10)]
    public WeaponPartType partType;

    [ValueDropdown("CamoList")]
    [ShowIf("isCamo")]
    public string camoName;
    
    [ValueDropdown("MuzzleList")]
    [ShowIf("isMuzzle")]
    public string muzzleName;
    
    [ValueDropdown("SightList")]
    [ShowIf("isSight")]
    public string sightName;
    
    [ValueDropdown("GripList")]
    [ShowIf("isGrip")]
    public string gripName;

    /// <summary>
    /// For example, with partType Muzzle this returns muzzleName even if camoName is also set. A
    /// partType outside the four cases returns "None".
    /// </summary>
    public string Name
    {
        get
        {
            switch (partType)
            {
                case WeaponPartType.Camo:
                    return camoName;
                case WeaponPartType.Muzzle:
                    return muzzleName;
                case WeaponPartType.Sight:
                    return sightName;
                case WeaponPartType.Grip:
                    return gripName;
            }

            return "None";
        }
    }

    public bool isCamo()
    {
        return partType == WeaponPartType.Camo;
    }
    
    public bool isMuzzle()
    {
        return partType == WeaponPartType.Muzzle;
    }
    
    public bool isSight()
    {
        return partType == WeaponPartType.Sight;
    }
    
    public bool isGrip()
    {
        return partType == WeaponPartType.Grip;
    }
}

[Serializable]
public class CamoViewPart
{
    public static string[] CamoList = WeaponPartList.CamoList;

    [ValueDropdown("CamoList")] public string camoName;

    /// <summary>
    /// Returns the chosen name, so the object displays as that name.
    /// </summary>
    public override string ToString()
    {
        return camoName;
    }
}

[Serializable]
public class MuzzleViewPart
{
    public static string[] MuzzleList = WeaponPartList.MuzzleList;

    [ValueDropdown("MuzzleList")] public string muzzleName;

    public override string ToString()
    {
        return muzzleName;
    }
}

[Serializable]
public class SightViewPart
{
    public static string[] SightList = WeaponPartList.SightList;

    [ValueDropdown("SightList")] public string sightName;
    public override string ToString()
    {
        return sightName;
    }
}

[Serializable]
public class GripViewPart
{
    public static string[] GripList = WeaponPartList.GripList;

    [ValueDropdown("GripList")] public string gripName;
    public override string ToString()
    {
        return gripName;
    }
}

[Serializable]
public class WeaponViewPartTitleData
{
    public string Name; 
    public int WeaponLevel;
    public int Cost;
}

[Serializable]
public class PartTitleSaveData
{
    public List<WeaponViewPartTitleData> weaponViewParts;
}

[Serializable]
public class WeaponViewPart
{
    [Space(15)]
    public WeaponPartType partType;

    /// <summary>
    /// Camo parts hide the stats and object fields and use material instead.
    /// </summary>
    [ShowIf("NotCamo")]
    public WeaponStat statsUpdater;
    
    [Space(5)]
    public PartView partView;
    
    [ShowIf("NotCamo")]
    public GameObject gameObject;
    
    [ShowIf("isCamo")]
    public Material material;

    public Sprite icon;

    [Header("Cost")] 
    public int WeaponLevel;
    public int Cost;
    
    public bool isCamo()
    {
        return partType == WeaponPartType.Camo;
    }
    
    public bool NotCamo()
    {
        return partType != WeaponPartType.Camo;
    }
    
    public bool isMuzzle()
    {
        return partType == WeaponPartType.Muzzle;
    }
    
    public bool isSight()
    {
        return partType == WeaponPartType.Sight;
    }
    
    public bool isGrip()
    {
        return partType == WeaponPartType.Grip;
    }

    public string getName()
    {
        return partView.Name;
    }

    /// <summary>
    /// Copies only cost, level and name; the icon, object, material and stats are not included.
    /// </summary>
    public WeaponViewPartTitleData toTitleData()
    {
        return new WeaponViewPartTitleData()
        {
            Cost = Cost,
            Name = partView.Name,
            WeaponLevel = WeaponLevel
        };
    }
}
