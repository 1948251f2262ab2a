// Stand-in for Photon PUN classic: PhotonView, a GameObject's network id and sender of its RPCs.
using StandIn;

public partial class PhotonView : Photon.MonoBehaviour
{
    private int viewIdField;
    public int ownerId;
    public byte group;

    private object[] instantiationDataField;
    internal bool isRuntimeInstantiated;
    internal bool didAwake;

    public int viewID
    {
        get { return viewIdField; }
        set
        {
            if (didAwake)
            {
                PhotonCloud.UnregisterView(this);
            }
            ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
            viewIdField = value;
            if (didAwake && value != 0)
            {
                PhotonCloud.RegisterView(this);
            }
        }
    }

    public int CreatorActorNr
    {
        get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; }
    }

    public bool isSceneView
    {
        get { return CreatorActorNr == 0; }
    }

    public PhotonPlayer owner
    {
        get { return PhotonPlayer.Find(ownerId); }
    }

    public bool isOwnerActive
    {
        get { return ownerId != 0 && PhotonPlayer.Find(ownerId) != null; }
    }

    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (!isOwnerActive && PhotonNetwork.isMasterClient); }
    }

    public object[] instantiationData
    {
        set { instantiationDataField = value; }
    }

    private void Awake()
    {
        didAwake = true;
        if (viewIdField == 0)
        {
            // A scene view: the editor would have given it an id below MAX_VIEW_IDS.
            viewID = PhotonCloud.AllocateSceneViewId();
        }
        else
        {
            PhotonCloud.RegisterView(this);
        }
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

    public override string ToString()
    {
        return string.Format("View {0} on {1} {2}", viewIdField, this ? gameObject.name : "GO==null", isSceneView ? "(scene)" : string.Empty);
    }
}
