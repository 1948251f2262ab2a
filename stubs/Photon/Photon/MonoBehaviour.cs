// Stand-in for Photon PUN classic: Photon.MonoBehaviour.
namespace Photon
{
    public partial class MonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
