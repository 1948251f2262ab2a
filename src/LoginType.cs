/// <summary>
/// How the connector logs in. None is guest play, LoginWithCustomID the device's id,
/// LoginWithPlayFab a username and password, RegisterNewPlayer a new username and password,
/// LoginWithSavedID the id that the last username login linked to its account to be remembered.
/// </summary>
public enum LoginType
{
    None,
    LoginWithCustomID,
    LoginWithPlayFab,
    RegisterNewPlayer,
    LoginWithSavedID
}
