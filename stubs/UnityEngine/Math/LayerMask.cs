// Stand-in for UnityEngine (Unity engine): LayerMask, a bit mask of the 32 layers, and the layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public partial struct LayerMask
    {
        [SerializeField]
        private int m_Mask;

        // Unity's built-in layer names; the host adds the project's own through StandIn.Layers.
        internal static readonly string[] layerNames = CreateBuiltinNames();

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer > 31)
            {
                return "";
            }
            return layerNames[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (layerNames[i] == layerName && !string.IsNullOrEmpty(layerName))
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException("layerNames");
            }
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        private static string[] CreateBuiltinNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }
    }
}

namespace StandIn
{
    // Host-side: the project's layer names (Unity's Tags and Layers settings).
    public static class Layers
    {
        public static void SetName(int layer, string name)
        {
            if (layer < 0 || layer > 31)
            {
                throw new System.ArgumentOutOfRangeException("layer");
            }
            UnityEngine.LayerMask.layerNames[layer] = name;
        }
    }
}
