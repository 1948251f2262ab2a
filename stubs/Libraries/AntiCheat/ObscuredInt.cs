// Stand-in for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit): ObscuredInt, not encrypted.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public partial struct ObscuredInt : IEquatable<ObscuredInt>
    {
        [SerializeField]
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.hiddenValue;
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.hiddenValue + 1);
        }

        public static bool operator ==(ObscuredInt a, ObscuredInt b)
        {
            return a.hiddenValue == b.hiddenValue;
        }

        public static bool operator !=(ObscuredInt a, ObscuredInt b)
        {
            return a.hiddenValue != b.hiddenValue;
        }

        public bool Equals(ObscuredInt other)
        {
            return hiddenValue == other.hiddenValue;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt other && Equals(other);
        }

        public override int GetHashCode()
        {
            return hiddenValue.GetHashCode();
        }

        public override string ToString()
        {
            return hiddenValue.ToString();
        }
    }
}
