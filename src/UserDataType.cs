/// <summary>
/// The pieces of the player's data that NetworkConnector saves to the account (see GetKey/GetData
/// there for the user-data key and value of each).
/// </summary>
public enum UserDataType
{
    Stats,
    primaryWeapon,
    SecondaryWeapon,
    WeaponParts,
    Character
}
