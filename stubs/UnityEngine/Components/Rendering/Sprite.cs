// Stand-in for UnityEngine (Unity engine): Sprite.
namespace UnityEngine
{
    public sealed partial class Sprite : Object
    {
        private Sprite()
        {
        }
    }
}
