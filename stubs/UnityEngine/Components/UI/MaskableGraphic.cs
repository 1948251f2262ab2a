// Stand-in for UnityEngine.UI (Unity UI): MaskableGraphic.
namespace UnityEngine.UI
{
    public abstract partial class MaskableGraphic : Graphic
    {
    }
}
