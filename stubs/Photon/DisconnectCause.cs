// Stand-in for Photon PUN classic: DisconnectCause.
public enum DisconnectCause
{
    ExceptionOnConnect = 1023,
    DisconnectByClientTimeout = 1040
}
