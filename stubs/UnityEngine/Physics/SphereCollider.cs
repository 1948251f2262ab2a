// Stand-in for UnityEngine (Unity engine): SphereCollider, a sphere (center, radius) scaled by the largest axis.
using System;

namespace UnityEngine
{
    public partial class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        private void WorldSphere(out Vector3 worldCenter, out float worldRadius)
        {
            Vector3 scale = transform.lossyScale;
            worldCenter = transform.TransformPoint(center);
            worldRadius = Math.Abs(radius) * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
        }

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, float inflate, out float distance, out Vector3 normal)
        {
            Vector3 c;
            float r;
            WorldSphere(out c, out r);
            return IntersectSphere(c, r + inflate, origin, direction, out distance, out normal);
        }

        internal override Bounds WorldBounds()
        {
            Vector3 c;
            float r;
            WorldSphere(out c, out r);
            return new Bounds(c, Vector3.one * (2f * r));
        }

        internal override Vector3 ClosestPointOnShape(Vector3 point)
        {
            Vector3 c;
            float r;
            WorldSphere(out c, out r);
            Vector3 offset = point - c;
            return offset.magnitude <= r ? point : c + offset.normalized * r;
        }
    }
}
