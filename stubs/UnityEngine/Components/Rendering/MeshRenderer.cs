// Stand-in for UnityEngine (Unity engine): MeshRenderer — draws the mesh of its MeshFilter (a plain holder here).
namespace UnityEngine
{
    public partial class MeshRenderer : Renderer
    {
    }
}
