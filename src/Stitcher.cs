/*
 * Moves skinned clothing onto an avatar's skeleton. Stitch catalogs every transform under the
 * avatar by name and every skinned renderer under the clothing. It then remaps each renderer's
 * bones to the avatar bones with the same names, reparents the renderers under a new object on the
 * avatar, and points any Cloth at the avatar's pelvis and thigh colliders. Bones are matched by
 * name alone, so both rigs must share bone names.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Stitcher
{
    public static GameObject Stitch(GameObject sourceClothing, GameObject targetAvatar, string clothName = "Base")
    {
        GameObject stitchedClothing = new GameObject();
        stitchedClothing.name = clothName;
        var targetCatalog = new TransformCatalog(targetAvatar.transform);
        var sourceCatalog = new SkinTransformCatalog(sourceClothing.transform);
        // The avatar must contain transforms named pelvis, thigh_l and thigh_r; a missing one
        // gives null, and GetComponent on it then throws.
        var rootBone = DictionaryExtensions.Find(targetCatalog, "root");
        CapsuleCollider[] capsuleColliders = new CapsuleCollider[]
        {
            DictionaryExtensions.Find(targetCatalog, "pelvis").GetComponent<CapsuleCollider>(),
            DictionaryExtensions.Find(targetCatalog, "thigh_l").GetComponent<CapsuleCollider>(),
            DictionaryExtensions.Find(targetCatalog, "thigh_r").GetComponent<CapsuleCollider>()
        };
        stitchedClothing.transform.SetParent(targetAvatar.transform);

        // Iterates the dictionary rather than the clothing hierarchy, so reparenting inside the
        // loop does not disturb the iteration.
        foreach (var keyValue in sourceCatalog)
        {
            var sourceSkin = keyValue.Value.GetComponent<SkinnedMeshRenderer>();
            // Each source bone is replaced by the avatar transform with the same name; a name the
            // avatar lacks becomes null.
            sourceSkin.bones = TranslateTransforms(sourceSkin.bones, targetCatalog);
            keyValue.Value.parent = stitchedClothing.transform;
            sourceSkin.rootBone = rootBone;
            var cloth = keyValue.Value.GetComponent<Cloth>();
            if (cloth != null)
            {
                cloth.capsuleColliders = capsuleColliders;
            }
        }
        return stitchedClothing;
    }

    public static void Stitch2(GameObject sourceClothing, GameObject targetAvatar, string clothName = "Base")
    {
        // Assigns the target's bones as they are, with no name matching, so this suits only meshes
        // that share the same bone order.
        sourceClothing.GetComponent<SkinnedMeshRenderer>().bones = targetAvatar.GetComponent<SkinnedMeshRenderer>().bones;
    }

    /// <summary>
    /// Reparents source and destroys all of its children. Destroy is deferred to the end of the
    /// frame, so the loop still sees every child.
    /// </summary>
    private static GameObject AddChild(GameObject source, Transform parent)
    {
        source.transform.parent = parent;
        foreach (Transform child in source.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        return source;
    }

    /// <summary>
    /// Builds a new renderer object under parent with the source's mesh and materials; bones are
    /// left unset.
    /// </summary>
    private static SkinnedMeshRenderer AddSkinnedMeshRenderer(SkinnedMeshRenderer source, GameObject parent)
    {
        GameObject smrObject = new GameObject(source.name);
        smrObject.transform.parent = parent.transform;
        SkinnedMeshRenderer smr = smrObject.AddComponent<SkinnedMeshRenderer>();
        smr.sharedMesh = source.sharedMesh;
        smr.materials = source.materials;
        return smr;
    }

    private static Transform[] TranslateTransforms(Transform[] sources, TransformCatalog transformCatalog)
    {
        Transform[] transforms = new Transform[sources.Length];
        for (int i = 0; i < sources.Length; i++)
        {
            transforms[i] = DictionaryExtensions.Find(transformCatalog, sources[i].name);
        }

        return transforms;
    }

    /// <summary>
    /// Maps names to transforms. When names repeat, the one visited last in depth-first order wins.
    /// </summary>
    private class TransformCatalog : Dictionary<string, Transform>
    {
        public TransformCatalog(Transform transform)
        {
            Catalog(transform);
        }

        private void Catalog(Transform transform)
        {
            if (ContainsKey(transform.name))
            {
                Remove(transform.name);
                Add(transform.name, transform);
            }
            else
            {
                Add(transform.name, transform);
            }

            foreach (Transform child in transform)
            {
                Catalog(child);
            }
        }
    }

    private class SkinTransformCatalog : Dictionary<string, Transform>
    {
        public SkinTransformCatalog(Transform transform)
        {
            Catalog(transform);
        }

        /// <summary>
        /// Keeps transforms that carry a SkinnedMeshRenderer, plus any transform whose name is
        /// already a key, which replaces the earlier entry. A plain transform named root is
        /// destroyed at the end of the frame, though its children are still walked now.
        /// </summary>
        private void Catalog(Transform transform)
        {
            if (ContainsKey(transform.name))
            {
                Remove(transform.name);
                Add(transform.name, transform);
            }
            else if (transform.GetComponent<SkinnedMeshRenderer>() != null)
            {
                Add(transform.name, transform);
            }
            else if (transform.name == "root")
            {
                GameObject.Destroy(transform.gameObject);
            }

            foreach (Transform child in transform)
            {
                Catalog(child);
            }
        }
    }

    private class DictionaryExtensions
    {
        /// <summary>
        /// Returns the default value (null for transforms) when the key is absent, instead of
        /// throwing.
        /// </summary>
        public static TValue Find<TKey, TValue>(Dictionary<TKey, TValue> source, TKey key)
        {
            TValue value;
            source.TryGetValue(key, out value);
            return value;
        }
    }
}
