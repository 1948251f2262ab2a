// Stand-in for UnityEngine (Unity engine): Resources — the assets registered by StandIn.Engine.RegisterResource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return assets.TryGetValue(path, out Object asset) ? AsType(asset, systemTypeInstance) : null;
        }

        // A prefab asked for by one of its component types gives that component, as in Unity.
        private static Object AsType(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
