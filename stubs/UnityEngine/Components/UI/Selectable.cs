// Stand-in for UnityEngine.UI (Unity UI): Selectable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour
    {
    }
}
