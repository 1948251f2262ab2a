/*
 * Builds scene objects so that the components get their values while their roots are inactive.
 * Root makes each root inactive and remembers it, and Add records every component it returns.
 * Activate then passes each recorded component to Fill and switches the roots on. Fill looks for
 * serialized fields that are still unset, and Make creates a value for each by the field's type.
 * The depth argument stops the nesting where a made component would need components of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds one scene the way the editor holds it: root objects stay inactive while their components get their
// inspector values, then come alive together. Fill gives every unset reference what Unity's serializer or the
// scene would: empty lists and serializable objects, and a new child object carrying the referenced component.
public class SceneKit
{
    /// <summary>
    /// Kept in creation order, which is the order Activate switches them on.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Every component handed out by Add, filled during Activate.
    /// </summary>
    readonly List<Component> added = new List<Component>();

    public GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        // Unity does not wake the components on an inactive object, so their values can be set
        // before their own code runs.
        root.SetActive(false);
        roots.Add(root);
        return root;
    }

    public static GameObject Prefab(string name)
    {
        return StandIn.Engine.CreatePrefab(name);
    }

    public GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // worldPositionStays false keeps the child at the parent's origin.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    public T Add<T>(GameObject gameObject) where T : Component
    {
        // An existing component of that type is reused, so two Adds on one object return the same
        // component.
        T component = gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        added.Add(component);
        return component;
    }

    public T Add<T>(GameObject parent, string name) where T : Component
    {
        return Add<T>(Child(parent, name));
    }

    // Fills the unset references, then activates every root in the order they were made.
    public void Activate()
    {
        foreach (Component component in added.ToArray())
        {
            // Depth 3: a made component is filled at depth 2, its own made components at 1, and
            // theirs at 0, where component references stay null.
            Fill(component, 3);
        }
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
    }

    public static void Fill(Component component, int depth)
    {
        // Stops at types from Unity's assembly, so engine base classes are never touched.
        for (Type type = component.GetType(); type != null && type.Assembly != typeof(MonoBehaviour).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Read-only fields, fields Unity would not serialize, and fields marked
                // NonSerialized are left alone.
                if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true)) || field.IsDefined(typeof(NonSerializedAttribute), true))
                {
                    continue;
                }
                object value = field.GetValue(component);
                // A Unity object counts as set only while it is alive; any other value counts as
                // set when it is not null.
                if (value is UnityEngine.Object unityObject ? unityObject : value != null)
                {
                    continue;
                }
                object filled = Make(component, field.FieldType, field.Name, depth);
                // When Make returns null, the field keeps its old value.
                if (filled != null)
                {
                    field.SetValue(component, filled);
                }
            }
        }
    }

    static object Make(Component owner, Type type, string name, int depth)
    {
        if (type == typeof(string))
        {
            return "";
        }
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (type == typeof(GameObject))
        {
            return Child(owner, name);
        }
        if (type == typeof(Transform))
        {
            return Child(owner, name).transform;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // References to shared types, abstract types, interfaces, or anything past the depth
            // limit are left for the scene builder to set.
            if (depth <= 0 || type.IsAbstract || type.IsInterface || Shared(type))
            {
                return null;
            }
            Component made = Child(owner, name).AddComponent(type);
            Fill(made, depth - 1);
            return made;
        }
        // A plain serializable class with a parameterless constructor gets a new instance, as
        // Unity's serializer would; dictionaries and anything else get null.
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract
            && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null
            && !typeof(IDictionary).IsAssignableFrom(type))
        {
            return Activator.CreateInstance(type);
        }
        return null;
    }

    static GameObject Child(Component owner, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(owner.transform, false);
        return child;
    }

    // Singletons and pages stand once in a scene: a reference to one is set by the builder, never made anew.
    static bool Shared(Type type)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            if (t == typeof(Page) || t == typeof(PageManager))
            {
                return true;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Singleton<>) || t.GetGenericTypeDefinition() == typeof(NetworkSingleton<>)))
            {
                return true;
            }
        }
        return false;
    }
}
