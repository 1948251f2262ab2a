// Stand-in for Photon PUN classic: PhotonPlayer.
using ExitGames.Client.Photon;
using StandIn;

public partial class PhotonPlayer
{
    private int actorID = -1;
    private string nickName = string.Empty;
    public readonly bool IsLocal;

    internal Room room;

    internal PhotonPlayer(bool isLocal, int actorID, string nickName)
    {
        IsLocal = isLocal;
        this.actorID = actorID;
        this.nickName = nickName ?? string.Empty;
        CustomProperties = new Hashtable();
    }

    public int ID
    {
        get { return actorID; }
    }

    public string NickName
    {
        get { return nickName; }
        set
        {
            if (!IsLocal)
            {
                UnityEngine.Debug.LogError("Error: Cannot change the name of a remote player!");
                return;
            }
            nickName = value ?? string.Empty;
        }
    }

    public string UserId { get; internal set; }

    public Hashtable CustomProperties { get; internal set; }

    public static PhotonPlayer Find(int ID)
    {
        return PhotonCloud.FindPlayer(ID);
    }

    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        PhotonCloud.SetPlayerCustomProperties(this, propertiesToSet, expectedValues);
    }

    internal void ChangeLocalID(int newID)
    {
        actorID = newID;
    }

    public override string ToString()
    {
        return string.Format("#{0:00} '{1}'", ID, NickName);
    }
}
