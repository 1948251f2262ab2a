// Stand-in for UnityEngine (Unity engine): TextMesh — 3D text in the world, with its colour.
namespace UnityEngine
{
    public sealed partial class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
