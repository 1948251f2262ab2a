// Stand-in for UnityEngine (Unity engine): the object registry and the lifecycle messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroys = new List<Object>();

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static GameObject[] SceneObjects()
        {
            return objects.Where(go => !go.isDestroyed && !go.IsAssetPart).ToArray();
        }

        internal static GameObject[] Roots()
        {
            return objects.Where(go => !go.isDestroyed && go.transform.parent is null).ToArray();
        }

        internal static void Refresh(GameObject go)
        {
            if (go.isDestroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.isDestroyed) Refresh(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        private static void Refresh(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (!go.activeInHierarchy)
            {
                if (mb.awoken) Scheduler.Stop(mb, c => true);
                SetLive(mb, false);
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Messages.Send(mb, "Awake", null);
                if (mb.isDestroyed || !go.activeInHierarchy) return;
            }
            SetLive(mb, mb.enabled);
        }

        private static void SetLive(MonoBehaviour mb, bool live)
        {
            if (mb.live == live) return;
            mb.live = live;
            Messages.Send(mb, live ? "OnEnable" : "OnDisable", null);
        }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && !mb.started && !mb.isDestroyed)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start", null);
                }
            }
        }

        internal static void Run(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && mb.started && !mb.isDestroyed && Messages.Has(mb, message)) Messages.Send(mb, message, null);
            }
        }

        internal static void QueueDestroy(Object target)
        {
            pendingDestroys.Add(target);
        }

        internal static void RunDestroys()
        {
            Object[] due = pendingDestroys.ToArray();
            pendingDestroys.Clear();
            foreach (Object target in due)
            {
                DestroyNow(target);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.isDestroyed) return;
            switch (target)
            {
                case GameObject go:
                    DestroyHierarchy(go);
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) Shutdown(new[] { mb });
                    c.gameObject.components.Remove(c);
                    c.isDestroyed = true;
                    break;
            }
        }

        private static void DestroyHierarchy(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            Shutdown(all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray());
            go.transform.parent?.children.Remove(go.transform);
            // Removed before being marked: a destroyed Object equals null, and so any other destroyed one.
            foreach (GameObject g in all)
            {
                objects.Remove(g);
                g.isDestroyed = true;
                foreach (Component c in g.components)
                {
                    c.isDestroyed = true;
                }
            }
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, all);
            }
        }

        // OnDisable to all, then OnDestroy to those that were awake; their coroutines and Invokes end.
        private static void Shutdown(MonoBehaviour[] dying)
        {
            foreach (MonoBehaviour mb in dying)
            {
                SetLive(mb, false);
            }
            foreach (MonoBehaviour mb in dying)
            {
                if (mb.awoken) Messages.Send(mb, "OnDestroy", null);
                Scheduler.Forget(mb);
                behaviours.Remove(mb);
            }
        }

        internal static void Clear()
        {
            foreach (GameObject go in Roots())
            {
                DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
        }
    }
}
