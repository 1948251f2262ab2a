// Stand-in for Photon PUN classic: PhotonTargets, the receivers of PhotonView.RPC.
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
    AllViaServer,
    AllBufferedViaServer
}
