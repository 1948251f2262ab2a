// Stand-in for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit): ObscuredBool, not encrypted.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public partial struct ObscuredBool
    {
        /// <summary>
        /// Held and serialized as a plain bool, whereas the toolkit's struct keeps the value only
        /// in encrypted form with its key.
        /// </summary>
        [SerializeField]
        private bool value;

        public ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.value;
        }

        public static bool operator ==(ObscuredBool a, ObscuredBool b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(ObscuredBool a, ObscuredBool b)
        {
            return a.value != b.value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
