// Stand-in for UnityEngine (Unity engine): Collider, with the shape maths of the Physics queries.
using System;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        private PhysicMaterial ownMaterial;

        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        // The first read gives the collider its own copy of the default material.
        public PhysicMaterial material
        {
            get
            {
                if (!ownMaterial)
                {
                    ownMaterial = new PhysicMaterial("Default (Instance)");
                }
                return ownMaterial;
            }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                Transform t = transform;
                while (t)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body)
                    {
                        return body;
                    }
                    t = t.parent;
                }
                return null;
            }
        }

        // The ray (direction normalized) against the shape; no hit when it starts inside.
        internal virtual bool IntersectRay(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            // A collider type that does not override this is never hit by the casts here, whereas
            // Unity's physics queries can hit every enabled collider shape.
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal bool IsLive
        {
            get { return this && enabled && gameObject && gameObject.activeInHierarchy; }
        }

        internal static bool IntersectSphere(Vector3 center, float radius, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 oc = origin - center;
            float c = oc.sqrMagnitude - radius * radius;
            if (c <= 0f)
            {
                return false;
            }
            float b = Vector3.Dot(oc, direction);
            if (b > 0f)
            {
                return false;
            }
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            distance = -b - (float)Math.Sqrt(disc);
            if (distance < 0f)
            {
                return false;
            }
            normal = (origin + direction * distance - center).normalized;
            return true;
        }

        internal static Vector3 ClosestPointOnSegment(Vector3 a, Vector3 b, Vector3 point)
        {
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            if (len2 < 1e-12f)
            {
                return a;
            }
            float t = Mathf.Clamp01(Vector3.Dot(point - a, ab) / len2);
            return a + ab * t;
        }

        internal static bool IntersectCapsule(Vector3 p0, Vector3 p1, float radius, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if ((origin - ClosestPointOnSegment(p0, p1, origin)).sqrMagnitude <= radius * radius)
            {
                return false;
            }
            float best = float.PositiveInfinity;
            float t;
            Vector3 n;
            if (IntersectSphere(p0, radius, origin, direction, out t, out n) && t < best)
            {
                best = t;
            }
            if (IntersectSphere(p1, radius, origin, direction, out t, out n) && t < best)
            {
                best = t;
            }
            Vector3 axis = p1 - p0;
            float length = axis.magnitude;
            if (length > 1e-6f)
            {
                axis /= length;
                Vector3 oc = origin - p0;
                Vector3 dPerp = direction - axis * Vector3.Dot(direction, axis);
                Vector3 ocPerp = oc - axis * Vector3.Dot(oc, axis);
                float a = dPerp.sqrMagnitude;
                if (a > 1e-12f)
                {
                    float b = 2f * Vector3.Dot(dPerp, ocPerp);
                    float c = ocPerp.sqrMagnitude - radius * radius;
                    float disc = b * b - 4f * a * c;
                    if (disc >= 0f)
                    {
                        t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
                        if (t >= 0f && t < best)
                        {
                            float along = Vector3.Dot(origin + direction * t - p0, axis);
                            if (along >= 0f && along <= length)
                            {
                                best = t;
                            }
                        }
                    }
                }
            }
            if (float.IsPositiveInfinity(best))
            {
                return false;
            }
            distance = best;
            Vector3 point = origin + direction * best;
            normal = (point - ClosestPointOnSegment(p0, p1, point)).normalized;
            return true;
        }

        // The world segment and radius of a capsule given in local space (direction 0 = X, 1 = Y, 2 = Z).
        internal void CapsuleInWorld(Vector3 center, float radius, float height, int direction, out Vector3 p0, out Vector3 p1, out float worldRadius)
        {
            Matrix4x4 toWorld = transform.localToWorldMatrix;
            Vector3 scale = transform.lossyScale;
            int axisIndex = Mathf.Clamp(direction, 0, 2);
            float radiusScale = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (i != axisIndex)
                {
                    radiusScale = Math.Max(radiusScale, Math.Abs(scale[i]));
                }
            }
            worldRadius = Math.Abs(radius) * radiusScale;
            float halfHeight = Math.Max(Math.Abs(height) * Math.Abs(scale[axisIndex]) * 0.5f, worldRadius);
            Vector3 localAxis = Vector3.zero;
            localAxis[axisIndex] = 1f;
            Vector3 axis = toWorld.MultiplyVector(localAxis).normalized;
            Vector3 c = toWorld.MultiplyPoint3x4(center);
            float segment = halfHeight - worldRadius;
            p0 = c - axis * segment;
            p1 = c + axis * segment;
        }
    }
}
