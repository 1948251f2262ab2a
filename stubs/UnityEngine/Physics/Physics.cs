// Stand-in for UnityEngine (Unity engine): Physics, queries against the enabled colliders of active scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        private static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();

        public static bool autoSyncTransforms = true;

        static Physics()
        {
            StandIn.Engine.OnReset += ResetState;
        }

        private static void ResetState()
        {
            ignoredPairs.Clear();
            autoSyncTransforms = true;
        }

        // Transforms are always in step with the colliders here: nothing to push.
        public static void SyncTransforms()
        {
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            if (!collider1 || !collider2)
            {
                throw new ArgumentNullException(!collider1 ? "collider1" : "collider2");
            }
            // An ignored pair is kept by instance IDs until the engine reset clears the set. Unity
            // drops the ignore state once either collider is deactivated.
            ignoredPairs.Add(PairKey(collider1, collider2));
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

        /// <summary>
        /// These overloads take no QueryTriggerInteraction, so triggers are always hit here.
        /// Unity's Raycast can exclude them per call or through Physics.queriesHitTriggers.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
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

        private static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = CastAll(origin, direction, maxDistance, layerMask);
            if (hits.Count == 0)
            {
                hitInfo = new RaycastHit();
                return false;
            }
            hitInfo = hits[0];
            return true;
        }

        // Triggers are hit too.
        private static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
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
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (c.IntersectRay(origin, dir, out distance, out normal) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit(c, origin + dir * distance, normal, distance));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
    }
}
