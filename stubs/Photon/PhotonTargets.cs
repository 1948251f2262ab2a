// Stand-in for Photon PUN classic: PhotonTargets.
public enum PhotonTargets
{
    All,
    Others,
    MasterClient
}
