// Stand-in for Photon PUN classic: PhotonPlayer.
using ExitGames.Client.Photon;
using StandIn;

public partial class PhotonPlayer
{
    private string name;
    public readonly bool IsLocal;

    internal Room room;

    internal PhotonPlayer(bool isLocal, int id, string nickName)
    {
        IsLocal = isLocal;
        ID = id;
        NickName = nickName;
        CustomProperties = new Hashtable();
    }

    // The actor number in the room; -1 outside a room.
    public int ID { get; internal set; }

    public string NickName
    {
        get { return name; }
        set { name = value ?? string.Empty; }
    }

    public string UserId { get; internal set; }

    public Hashtable CustomProperties { get; internal set; }

    public static PhotonPlayer Find(int ID)
    {
        return PhotonCloud.FindPlayer(ID);
    }

    /// <summary>
    /// expectedValues and webForward are ignored here; PUN applies the update only if
    /// expectedValues match.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        PhotonCloud.SetPlayerCustomProperties(this, propertiesToSet);
    }
}
