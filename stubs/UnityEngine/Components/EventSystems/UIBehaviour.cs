// Stand-in for UnityEngine.EventSystems (Unity engine): UIBehaviour — the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
    }
}
