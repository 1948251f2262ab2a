// Stand-in for UnityEngine (Unity engine): SpriteRenderer — shows a sprite tinted by a colour.
namespace UnityEngine
{
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
