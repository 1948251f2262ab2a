// Stand-in for Photon PUN classic: AuthenticationValues (every authentication is accepted).
public partial class AuthenticationValues
{
    public CustomAuthenticationType AuthType;
    public string UserId;

    public AuthenticationValues()
    {
    }

    // The stand-in cloud accepts every login: the parameters go nowhere.
    public void AddAuthParameter(string key, string value)
    {
    }
}
