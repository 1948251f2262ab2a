// Stand-in for UnityEngine (Unity engine): CapsuleCollider.
namespace UnityEngine
{
    public partial class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        /// <summary>
        /// Unity's CapsuleCollider has no such member; this stub answers ray queries against the
        /// capsule here.
        /// </summary>
        internal override bool IntersectRay(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Vector3 p0, p1;
            float r;
            CapsuleInWorld(center, radius, height, direction, out p0, out p1, out r);
            return IntersectCapsule(p0, p1, r, origin, dir, out distance, out normal);
        }
    }
}
