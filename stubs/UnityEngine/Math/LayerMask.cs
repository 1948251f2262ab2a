// Stand-in for UnityEngine (Unity engine): LayerMask, a bit for each layer.
using System;

namespace UnityEngine
{
    [Serializable]
    public partial struct LayerMask
    {
        [SerializeField]
        private int bits;

        /// <summary>
        /// Read-only in this stub, while Unity's LayerMask.value can also be set.
        /// </summary>
        public int value
        {
            get { return bits; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.bits;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.bits = intVal;
            return mask;
        }
    }
}
