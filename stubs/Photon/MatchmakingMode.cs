// Stand-in for Photon PUN classic: MatchmakingMode for PhotonNetwork.JoinRandomRoom.
public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}
