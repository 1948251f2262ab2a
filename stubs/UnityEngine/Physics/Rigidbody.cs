// Stand-in for UnityEngine (Unity engine): Rigidbody — no simulation step: bodies move only when the code moves them.
namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1
    }

    public enum RigidbodyInterpolation
    {
        None = 0
    }

    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1,
        ContinuousSpeculative = 3
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyInterpolation interpolation = RigidbodyInterpolation.None;
        public CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.Discrete;

        // The callers push with ForceMode.Impulse only.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            velocity += force / (mass > 0f ? mass : 1f);
        }
    }
}
