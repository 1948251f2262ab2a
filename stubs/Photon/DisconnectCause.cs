// Stand-in for Photon PUN classic: DisconnectCause.
// The stand-in cloud never loses a connection, so it names no cause.
public enum DisconnectCause
{
}
