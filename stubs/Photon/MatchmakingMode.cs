// Stand-in for Photon PUN classic: MatchmakingMode.
public enum MatchmakingMode : byte
{
    FillRoom = 0
}
