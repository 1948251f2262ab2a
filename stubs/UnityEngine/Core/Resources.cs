// Stand-in for UnityEngine (Unity engine): Resources — the assets registered by StandIn.Engine.RegisterResource.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
