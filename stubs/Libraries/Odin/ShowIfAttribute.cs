// Stand-in for Sirenix.OdinInspector (Odin Inspector): ShowIfAttribute (editor only).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public partial class ShowIfAttribute : Attribute
    {
        public string Condition;
        public object Value;

        public ShowIfAttribute(string condition)
        {
            Condition = condition;
        }

        public ShowIfAttribute(string condition, object optionalValue)
        {
            Condition = condition;
            Value = optionalValue;
        }
    }
}
