// Stand-in for Photon PUN classic: FriendInfo.
public partial class FriendInfo
{
    public string UserId { get; internal set; }

    public bool IsOnline { get; internal set; }

    public string Room { get; internal set; }
}
