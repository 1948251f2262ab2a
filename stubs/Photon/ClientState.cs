// Stand-in for Photon PUN classic: ClientState.
public enum ClientState
{
    PeerCreated,
    JoinedLobby,
    Joining,
    Joined,
    Leaving,
    Disconnecting,
    ConnectedToMaster,
    ConnectingToNameServer
}
