/// <summary>
/// The gun stat a part changes. None is the default, so a part without a stat (a camo) changes
/// nothing.
/// </summary>
public enum WeaponStatList
{
    None,
    Damage,
    FireRate,
    Recoil,
    Range,
    Accuracy,
    Capacity,
    Silencer
}
