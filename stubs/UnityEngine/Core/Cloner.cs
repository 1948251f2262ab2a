// Stand-in for UnityEngine (Unity engine): Object.Instantiate — clones a hierarchy, references inside it go to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("Instantiate was given no object to copy.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // Only a GameObject is accepted: any other Object fails this cast with
            // InvalidCastException, whereas Unity's Instantiate also clones a Component, returning
            // the copy of it, or a ScriptableObject.
            GameObject source = (GameObject)original;
            GameObject clone = CloneTree(source, map);
            // While it is built the clone is an asset: no messages reach it.
            clone.isAsset = true;
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, typeof(Object), map);
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.isEnabled;
            }
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            if (source.transform.parent is not null)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
                t.localScale = source.transform.lossyScale;
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            clone.isAsset = false;
            Lifecycle.Refresh(clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, false);
            if (source.transform is RectTransform) go.transform.ReplaceWith(new RectTransform());
            go.transform.CopyFrom(source.transform);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.Link(go.transform);
            }
            Lifecycle.Register(go);
            return go;
        }

        // Fields declared below the engine's own base classes.
        private static void CopyFields(object source, object target, Type stop, Dictionary<object, object> map)
        {
            // Every declared field is copied, private ones without SerializeField included;
            // Unity's Instantiate copies only serialized fields and leaves the rest as a newly
            // created component has them.
            for (Type t = source.GetType(); t is not null && t != stop && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Flags))
                {
                    field.SetValue(target, CloneValue(field.GetValue(source), map));
                }
            }
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        // A listener on an object of the cloned hierarchy is moved to the clone.
        private static Delegate CloneDelegate(Delegate handler, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in handler.GetInvocationList())
            {
                Delegate copy = single.Target is not null && map.TryGetValue(single.Target, out object target)
                    ? Delegate.CreateDelegate(single.GetType(), target, single.Method)
                    : single;
                result = Delegate.Combine(result, copy);
            }
            return result;
        }

        // Lists, arrays, dictionaries and [Serializable] classes are copied; other references kept.
        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value is null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object) return value;
            // Delegates are carried over and rebound to the clones; Unity does not serialize
            // delegate fields and copies none of them.
            if (value is Delegate handler) return CloneDelegate(handler, map);
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                if (array.Rank == 1)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CloneValue(array.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            // Dictionaries are copied too, though Unity's serialization would not carry them into
            // the clone.
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                object copy = Activator.CreateInstance(type);
                map[value] = copy;
                if (value is IDictionary dictionary)
                {
                    foreach (DictionaryEntry e in dictionary)
                    {
                        ((IDictionary)copy)[CloneValue(e.Key, map)] = CloneValue(e.Value, map);
                    }
                }
                else
                {
                    foreach (object item in (IList)value)
                    {
                        ((IList)copy).Add(CloneValue(item, map));
                    }
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, typeof(object), map);
                return copy;
            }
            return value;
        }
    }
}
