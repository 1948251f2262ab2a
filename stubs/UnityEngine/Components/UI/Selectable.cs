// Stand-in for UnityEngine.UI (Unity UI): Selectable — the base of the UI controls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour
    {
    }
}
