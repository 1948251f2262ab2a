/// <summary>
/// How a weapon is held. The names are part of the animator state names (Equip_, Aim_, Hold_,
/// Hold_0_, Shoot_): a two-handed weapon holsters on the back, a one-handed one on the leg.
/// </summary>
public enum WeaponType
{
    OneHanded,
    TwoHanded
}
