// Stand-in for Photon PUN classic: AuthenticationValues (every authentication is accepted).
using System;

public partial class AuthenticationValues
{
    public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
    public string AuthGetParameters;
    public string UserId;

    public AuthenticationValues()
    {
    }

    public void AddAuthParameter(string key, string value)
    {
        string ampersand = string.IsNullOrEmpty(AuthGetParameters) ? "" : "&";
        AuthGetParameters = string.Format("{0}{1}{2}={3}", AuthGetParameters, ampersand, Uri.EscapeDataString(key), Uri.EscapeDataString(value));
    }
}
