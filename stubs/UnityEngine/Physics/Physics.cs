// Stand-in for UnityEngine (Unity engine): Physics, queries against the enabled colliders of active scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        private static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
        private static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();

        public static Vector3 gravity = defaultGravity;
        public static bool autoSyncTransforms = true;
        public static bool queriesHitTriggers = true;
        public static bool queriesHitBackfaces;

        static Physics()
        {
            StandIn.Engine.OnReset += ResetState;
        }

        private static void ResetState()
        {
            ignoredPairs.Clear();
            gravity = defaultGravity;
            autoSyncTransforms = true;
            queriesHitTriggers = true;
            queriesHitBackfaces = false;
        }

        // Transforms are always in step with the colliders here: nothing to push.
        public static void SyncTransforms()
        {
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            IgnoreCollision(collider1, collider2, true);
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (!collider1 || !collider2)
            {
                throw new ArgumentNullException(!collider1 ? "collider1" : "collider2");
            }
            (int, int) key = PairKey(collider1, collider2);
            if (ignore)
            {
                ignoredPairs.Add(key);
            }
            else
            {
                ignoredPairs.Remove(key);
            }
        }

        public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
        {
            if (!collider1 || !collider2)
            {
                return false;
            }
            return ignoredPairs.Contains(PairKey(collider1, collider2));
        }

        private static (int, int) PairKey(Collider a, Collider b)
        {
            int ia = a.GetInstanceID();
            int ib = b.GetInstanceID();
            return ia < ib ? (ia, ib) : (ib, ia);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(origin, direction, 0f, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        internal static List<Collider> LiveColliders()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.IsLive)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        private static bool Passes(Collider c, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0)
            {
                return false;
            }
            if (c.isTrigger)
            {
                if (queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                {
                    return false;
                }
                if (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            List<RaycastHit> hits = CastAll(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction);
            if (hits.Count == 0)
            {
                hitInfo = new RaycastHit();
                return false;
            }
            hitInfo = hits[0];
            return true;
        }

        private static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float length = direction.magnitude;
            if (length < 1e-9f || maxDistance < 0f || float.IsNaN(maxDistance))
            {
                return hits;
            }
            Vector3 dir = direction / length;
            foreach (Collider c in LiveColliders())
            {
                if (!Passes(c, layerMask, queryTriggerInteraction))
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (c.IntersectRay(origin, dir, radius, out distance, out normal) && distance <= maxDistance)
                {
                    Vector3 point = origin + dir * distance - normal * radius;
                    hits.Add(new RaycastHit(c, point, normal, distance));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
    }
}
