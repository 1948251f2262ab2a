// Stand-in for UnityEngine (Unity engine): Ray, an origin and a normalized direction.
namespace UnityEngine
{
    public partial struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }
}
