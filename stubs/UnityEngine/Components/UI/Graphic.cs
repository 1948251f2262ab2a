// Stand-in for UnityEngine.UI (Unity UI): Graphic.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }
}
