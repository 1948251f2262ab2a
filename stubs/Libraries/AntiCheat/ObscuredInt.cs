// Stand-in for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit): ObscuredInt, not encrypted.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public partial struct ObscuredInt
    {
        [SerializeField]
        private int value;

        private ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        /// <summary>
        /// Returns the stored number unchanged; the real struct decrypts its hidden value here and
        /// can report tampering to its cheating detector, which this stub never does.
        /// </summary>
        public static implicit operator int(ObscuredInt value)
        {
            return value.value;
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.value + 1);
        }

        public static bool operator ==(ObscuredInt a, ObscuredInt b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(ObscuredInt a, ObscuredInt b)
        {
            return a.value != b.value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
