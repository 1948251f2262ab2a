// Stand-in for UnityEngine (Unity engine): Object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        private static int nextInstanceId;
        private readonly int instanceId = --nextInstanceId;
        private string objectName = "";
        internal bool isDestroyed;

        public string name
        {
            get { return this is Component c && c.gameObject is not null ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c && c.gameObject is not null) c.gameObject.name = value;
                else objectName = value ?? "";
            }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !IsAlive(this);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        private static bool IsAlive(Object o)
        {
            return o is not null && !o.isDestroyed;
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a), bAlive = IsAlive(b);
            if (!aAlive || !bAlive) return aAlive == bAlive && (!aAlive || ReferenceEquals(a, b));
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (IsAlive(obj)) Lifecycle.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child marks its whole root hierarchy here; Unity accepts only root GameObjects or
            // their components and warns for any other.
            if (go is not null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Lifecycle.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.isDestroyed) found.Add(c);
                }
            }
            return found.ToArray();
        }
    }
}
