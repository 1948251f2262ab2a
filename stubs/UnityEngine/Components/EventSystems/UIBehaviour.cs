// Stand-in for UnityEngine.EventSystems (Unity engine): UIBehaviour.
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
    }
}
