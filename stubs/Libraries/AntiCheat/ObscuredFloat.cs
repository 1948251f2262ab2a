// Stand-in for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit): ObscuredFloat, not encrypted.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public partial struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        [SerializeField]
        private float hiddenValue;

        private ObscuredFloat(float value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.hiddenValue;
        }

        public bool Equals(ObscuredFloat other)
        {
            return hiddenValue.Equals(other.hiddenValue);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat other && Equals(other);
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
