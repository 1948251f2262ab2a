// Stand-in for UnityEngine (Unity engine): RaycastHit, what a physics query hit.
namespace UnityEngine
{
    public partial struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
        public float distance { get; }
        public Collider collider { get; }

        // The body the collider belongs to, else the collider's own transform.
        public Transform transform
        {
            get
            {
                Rigidbody body = collider ? collider.attachedRigidbody : null;
                if (body)
                {
                    return body.transform;
                }
                return collider ? collider.transform : null;
            }
        }
    }
}
