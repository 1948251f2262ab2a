// Stand-in for UnityEngine (Unity engine): Texture2D — an image of a given size (no pixels are kept).
namespace UnityEngine
{
    public sealed partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
