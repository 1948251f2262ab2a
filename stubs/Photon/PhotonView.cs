// Stand-in for Photon PUN classic: PhotonView, a GameObject's network id and sender of its RPCs.
using StandIn;

public partial class PhotonView : UnityEngine.MonoBehaviour
{
    private int id;
    public int ownerId;

    // The owner's actor number times MAX_VIEW_IDS, plus a number of its own; below MAX_VIEW_IDS for a scene view.
    public int viewID
    {
        get { return id; }
        set
        {
            ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
            id = value;
        }
    }

    public PhotonPlayer owner
    {
        get { return PhotonPlayer.Find(ownerId); }
    }

    // The master client takes the views whose owner is not in the room (the scene's views among them).
    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (owner == null && PhotonNetwork.isMasterClient); }
    }

    // A view made by PhotonNetwork.Instantiate has its id before it wakes; a scene view takes a free one.
    private void Awake()
    {
        if (id == 0)
        {
            viewID = PhotonCloud.AllocateSceneViewId();
        }
        PhotonCloud.RegisterView(this);
    }

    private void OnDestroy()
    {
        PhotonCloud.UnregisterView(this);
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonCloud.Rpc(this, methodName, target, null, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        PhotonCloud.Rpc(this, methodName, null, targetPlayer, parameters);
    }
}
