// Stand-in for UnityEngine (Unity engine): BoxCollider, a box (center, size) in its transform's space.
namespace UnityEngine
{
    public partial class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, float inflate, out float distance, out Vector3 normal)
        {
            return IntersectLocalBox(center, size, origin, direction, inflate, out distance, out normal);
        }
    }
}
