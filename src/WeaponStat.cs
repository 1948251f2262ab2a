using System;

/// <summary>
/// A part's change to one gun stat: value is added to the stat (taken off the kick for Recoil, and
/// cast to int for Damage and Capacity).
/// </summary>
[Serializable]
public class WeaponStat
{
    public WeaponStatList statsToUpdate;
    public float value;
}
