/// <summary>
/// How the connector logs in. None is guest play, LoginWithCustomID the device's id,
/// LoginWithPlayFab a username and password, RegisterNewPlayer a new username and password.
/// </summary>
public enum LoginType
{
    None,
    LoginWithCustomID,
    LoginWithPlayFab,
    RegisterNewPlayer
}
