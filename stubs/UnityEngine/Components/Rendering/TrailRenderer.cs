// Stand-in for UnityEngine (Unity engine): TrailRenderer.
namespace UnityEngine
{
    public partial class TrailRenderer : Renderer
    {
        // No points are kept.
        public void Clear()
        {
        }
    }
}
