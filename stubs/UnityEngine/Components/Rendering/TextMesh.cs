// Stand-in for UnityEngine (Unity engine): TextMesh.
namespace UnityEngine
{
    public sealed partial class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
