// Stand-in for UnityEngine.UI (Unity UI): Text — a UI label.
namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
