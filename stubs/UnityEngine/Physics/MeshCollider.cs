// Stand-in for UnityEngine (Unity engine): MeshCollider; queries treat it as a unit box around its transform
// (scale the transform to fit the mesh).
namespace UnityEngine
{
    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, float inflate, out float distance, out Vector3 normal)
        {
            return IntersectLocalBox(Vector3.zero, Vector3.one, origin, direction, inflate, out distance, out normal);
        }

        internal override Bounds WorldBounds()
        {
            return LocalBoxWorldBounds(Vector3.zero, Vector3.one);
        }

        internal override Vector3 ClosestPointOnShape(Vector3 point)
        {
            return LocalBoxClosestPoint(Vector3.zero, Vector3.one, point);
        }
    }
}
