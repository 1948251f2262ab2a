// Stand-in for UnityEngine.UI (Unity UI): MaskableGraphic — a Graphic that masks can clip.
namespace UnityEngine.UI
{
    public abstract partial class MaskableGraphic : Graphic
    {
    }
}
