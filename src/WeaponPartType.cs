/// <summary>
/// The kinds of part a weapon takes. The names also match the attachment points of a weapon model
/// (children named Grip, Muzzle, Sight; see WeaponObject.GetAttachment).
/// </summary>
public enum WeaponPartType
{
    Camo,
    Muzzle,
    Sight,
    Grip
}
