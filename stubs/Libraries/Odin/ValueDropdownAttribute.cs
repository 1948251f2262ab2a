// Stand-in for Sirenix.OdinInspector (Odin Inspector): ValueDropdownAttribute (editor only).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public partial class ValueDropdownAttribute : Attribute
    {
        public string ValuesGetter;

        public ValueDropdownAttribute(string valuesGetter)
        {
            ValuesGetter = valuesGetter;
        }
    }
}
