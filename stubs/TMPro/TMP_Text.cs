// Stand-in for TMPro (TextMesh Pro): TMP_Text — the base of the TextMesh Pro texts.
using UnityEngine.UI;

namespace TMPro
{
    public abstract partial class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
