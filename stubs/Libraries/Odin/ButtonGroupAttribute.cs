// Stand-in for Sirenix.OdinInspector (Odin Inspector): ButtonGroupAttribute (editor only).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public partial class ButtonGroupAttribute : Attribute
    {
        public ButtonGroupAttribute(string group)
        {
        }
    }
}
