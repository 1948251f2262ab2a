// Stand-in for UnityEngine (Unity engine): Mesh (only its name is kept).
namespace UnityEngine
{
    public sealed partial class Mesh : Object
    {
    }
}
