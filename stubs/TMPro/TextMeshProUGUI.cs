// Stand-in for TMPro (TextMesh Pro): TextMeshProUGUI — a TextMesh Pro label on a canvas.
namespace TMPro
{
    public partial class TextMeshProUGUI : TMP_Text
    {
    }
}
