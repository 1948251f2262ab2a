// Stand-in for UnityEngine (Unity engine): Texture2D (no pixels are kept).
namespace UnityEngine
{
    public sealed partial class Texture2D : Object
    {
    }
}
