// Stand-in for UnityEngine.EventSystems (Unity engine): EventSystem.
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : MonoBehaviour
    {
    }
}
