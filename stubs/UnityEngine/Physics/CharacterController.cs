// Stand-in for UnityEngine (Unity engine): CharacterController, an upright capsule stopped by solid colliders.
using System;

namespace UnityEngine
{
    public partial class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public float stepOffset = 0.3f;
        public float skinWidth = 0.08f;
        public float minMoveDistance = 0.001f;

        internal override bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Vector3 p0, p1;
            float r;
            CapsuleInWorld(center, radius, height, 1, out p0, out p1, out r);
            return IntersectCapsule(p0, p1, r, origin, direction, out distance, out normal);
        }

        /// <summary>
        /// Unity's Move sweeps the whole capsule, slides along what it meets and returns
        /// CollisionFlags. This one returns nothing, probes with three horizontal rays and one
        /// vertical ray, and stops the move short of the nearest hit instead of sliding.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!IsLive)
            {
                return;
            }
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            float worldRadius = Math.Abs(radius) * Math.Max(Math.Abs(scale.x), Math.Abs(scale.z));
            float halfHeight = Math.Max(Math.Abs(height) * Math.Abs(scale.y) * 0.5f, worldRadius);
            Vector3 centerOffset = transform.TransformPoint(center) - position;

            Vector3 horizontal = new Vector3(motion.x, 0f, motion.z);
            float horizontalDistance = horizontal.magnitude;
            if (horizontalDistance > minMoveDistance)
            {
                Vector3 dir = horizontal / horizontalDistance;
                float allowed = horizontalDistance;
                // Feel for walls at the middle and at the top and bottom of the body (above the step height).
                float[] heights = { 0f, halfHeight - worldRadius, -(halfHeight - Math.Min(stepOffset, halfHeight)) + 0.01f };
                foreach (float h in heights)
                {
                    RaycastHit hit;
                    Vector3 from = position + centerOffset + Vector3.up * h;
                    if (CastAgainstOthers(from, dir, horizontalDistance + worldRadius + skinWidth, out hit))
                    {
                        float free = Math.Max(0f, hit.distance - worldRadius - skinWidth);
                        if (free < allowed)
                        {
                            allowed = free;
                        }
                    }
                }
                position += dir * allowed;
            }

            // The minMoveDistance test covers only the horizontal part here, so a tiny vertical
            // move still happens. Unity skips any whole move shorter than minMoveDistance.
            if (motion.y != 0f)
            {
                Vector3 dir = motion.y < 0f ? Vector3.down : Vector3.up;
                float wanted = Math.Abs(motion.y);
                RaycastHit hit;
                if (CastAgainstOthers(position + centerOffset, dir, halfHeight + wanted + skinWidth, out hit))
                {
                    float free = Math.Max(0f, hit.distance - halfHeight);
                    if (free <= wanted + skinWidth)
                    {
                        wanted = Math.Min(wanted, free);
                    }
                }
                position += dir * wanted;
            }

            transform.position = position;
        }

        private bool CastAgainstOthers(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit nearest)
        {
            nearest = new RaycastHit();
            bool found = false;
            foreach (Collider other in Physics.LiveColliders())
            {
                if (other.isTrigger || other.transform.IsChildOf(transform) || Physics.GetIgnoreCollision(this, other))
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (other.IntersectRay(origin, direction, out distance, out normal) && distance <= maxDistance && (!found || distance < nearest.distance))
                {
                    nearest = new RaycastHit(other, origin + direction * distance, normal, distance);
                    found = true;
                }
            }
            return found;
        }
    }
}
