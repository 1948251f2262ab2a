// Stand-in for Photon PUN classic: FriendInfo.
public partial class FriendInfo
{
    public string UserId { get; internal set; }

    public bool IsOnline { get; internal set; }

    public string Room { get; internal set; }

    public bool IsInRoom
    {
        get { return IsOnline && !string.IsNullOrEmpty(Room); }
    }

    public override string ToString()
    {
        return string.Format("{0}\t is: {1}", UserId, !IsOnline ? "offline" : IsInRoom ? "playing" : "on master");
    }
}
