// Stand-in for UnityEngine (Unity engine): Texture.
namespace UnityEngine
{
    public partial class Texture : Object
    {
    }
}
