/// <summary>
/// The names of every part of each type: the choices a weapon offers and the keys by which the part
/// holder finds a part's stat, prefab, material and icon. "None" (no part) comes first.
/// </summary>
public static class WeaponPartList
{
    public const string None = "None";

    public static string[] CamoList = { None, "Desert", "Arctic" };
    public static string[] MuzzleList = { None, "Compensator", "Suppressor" };
    public static string[] SightList = { None, "RedDot", "Scope" };
    public static string[] GripList = { None, "VerticalGrip" };

    /// <summary>
    /// The names offered for a part type.
    /// </summary>
    public static string[] GetList(WeaponPartType partType)
    {
        switch (partType)
        {
            case WeaponPartType.Camo:
                return CamoList;
            case WeaponPartType.Muzzle:
                return MuzzleList;
            case WeaponPartType.Sight:
                return SightList;
            default:
                return GripList;
        }
    }
}
