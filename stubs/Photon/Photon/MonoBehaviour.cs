// Stand-in for Photon PUN classic: Photon.MonoBehaviour, a UnityEngine.MonoBehaviour with `photonView`.
namespace Photon
{
    public partial class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return PhotonView.Get(this); }
        }
    }
}
