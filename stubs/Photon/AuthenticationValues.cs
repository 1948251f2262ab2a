// Stand-in for Photon PUN classic: AuthenticationValues (PhotonNetwork.AuthValues); the UserId becomes the local
// player's UserId, which FindFriends of other players matches. The stand-in cloud accepts every authentication.
using System;

public partial class AuthenticationValues
{
    public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
    public string AuthGetParameters;
    public string Token;
    public string UserId;

    public AuthenticationValues()
    {
    }

    public AuthenticationValues(string userId)
    {
        UserId = userId;
    }

    public void AddAuthParameter(string key, string value)
    {
        string ampersand = string.IsNullOrEmpty(AuthGetParameters) ? "" : "&";
        AuthGetParameters = string.Format("{0}{1}{2}={3}", AuthGetParameters, ampersand, Uri.EscapeDataString(key), Uri.EscapeDataString(value));
    }
}
