// Stand-in for UnityEngine.UI (Unity UI): Graphic — the base of what the UI draws, with its tint colour.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }
}
