// Stand-in for UnityEngine (Unity engine): Shader.
namespace UnityEngine
{
    public sealed partial class Shader : Object
    {
    }
}
