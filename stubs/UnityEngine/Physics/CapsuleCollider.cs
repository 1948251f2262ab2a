// Stand-in for UnityEngine (Unity engine): CapsuleCollider, a capsule (center, radius, height, direction axis).
namespace UnityEngine
{
    public partial class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override bool IntersectRay(Vector3 origin, Vector3 dir, float inflate, out float distance, out Vector3 normal)
        {
            Vector3 p0, p1;
            float r;
            CapsuleInWorld(center, radius, height, direction, out p0, out p1, out r);
            return IntersectCapsule(p0, p1, r + inflate, origin, dir, out distance, out normal);
        }

        internal override Bounds WorldBounds()
        {
            Vector3 p0, p1;
            float r;
            CapsuleInWorld(center, radius, height, direction, out p0, out p1, out r);
            Bounds b = new Bounds(p0, Vector3.one * (2f * r));
            b.Encapsulate(new Bounds(p1, Vector3.one * (2f * r)));
            return b;
        }

        internal override Vector3 ClosestPointOnShape(Vector3 point)
        {
            Vector3 p0, p1;
            float r;
            CapsuleInWorld(center, radius, height, direction, out p0, out p1, out r);
            Vector3 onAxis = ClosestPointOnSegment(p0, p1, point);
            Vector3 offset = point - onAxis;
            return offset.magnitude <= r ? point : onAxis + offset.normalized * r;
        }
    }
}
