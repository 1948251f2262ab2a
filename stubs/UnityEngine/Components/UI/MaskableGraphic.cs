// Stand-in for UnityEngine.UI (Unity UI): MaskableGraphic — the base of the UI images and texts.
namespace UnityEngine.UI
{
    public abstract partial class MaskableGraphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }
}
