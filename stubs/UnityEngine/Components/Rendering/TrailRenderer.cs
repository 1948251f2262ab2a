// Stand-in for UnityEngine (Unity engine): TrailRenderer — a trail behind a moving object.
namespace UnityEngine
{
    public partial class TrailRenderer : Renderer
    {
        // Removes the trail's points. The stand-in draws nothing and so keeps no points.
        public void Clear()
        {
        }
    }
}
