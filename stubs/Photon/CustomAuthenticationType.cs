// Stand-in for Photon PUN classic: CustomAuthenticationType.
public enum CustomAuthenticationType : byte
{
    Custom = 0
}
