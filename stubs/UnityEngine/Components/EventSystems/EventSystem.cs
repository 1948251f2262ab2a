// Stand-in for UnityEngine.EventSystems (Unity engine): EventSystem — the scene's sender of UI events; events made
// by the host name it.
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
    }
}
