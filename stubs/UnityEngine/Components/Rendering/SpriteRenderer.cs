// Stand-in for UnityEngine (Unity engine): SpriteRenderer.
namespace UnityEngine
{
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
