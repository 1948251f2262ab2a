// Stand-in for UnityEngine (Unity engine): LayerMask and the layer names.
using System;

namespace UnityEngine
{
    [Serializable]
    public partial struct LayerMask
    {
        [SerializeField]
        private int m_Mask;

        internal static readonly string[] layerNames = CreateBuiltinNames();

        public int value
        {
            get { return m_Mask; }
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
