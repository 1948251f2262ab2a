// Stand-in for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit): ObscuredFloat, not encrypted.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public partial struct ObscuredFloat
    {
        /// <summary>
        /// A plain float is serialized here, unlike the toolkit's encrypted one.
        /// </summary>
        [SerializeField]
        private float value;

        private ObscuredFloat(float value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.value;
        }
    }
}
