// Stand-in for CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit): ObscuredBool, not encrypted.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public partial struct ObscuredBool : IEquatable<ObscuredBool>
    {
        [SerializeField]
        private bool hiddenValue;

        public ObscuredBool(bool value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.hiddenValue;
        }

        public static bool operator ==(ObscuredBool a, ObscuredBool b)
        {
            return a.hiddenValue == b.hiddenValue;
        }

        public static bool operator !=(ObscuredBool a, ObscuredBool b)
        {
            return a.hiddenValue != b.hiddenValue;
        }

        public bool Equals(ObscuredBool other)
        {
            return hiddenValue == other.hiddenValue;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool other && Equals(other);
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
