// Stand-in for UnityEngine (Unity engine): MeshRenderer.
namespace UnityEngine
{
    public partial class MeshRenderer : Renderer
    {
    }
}
