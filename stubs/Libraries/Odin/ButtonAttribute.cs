// Stand-in for Sirenix.OdinInspector (Odin Inspector): ButtonAttribute (editor only).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public partial class ButtonAttribute : Attribute
    {
        public ButtonAttribute()
        {
        }

        /// <summary>
        /// The name is discarded; Odin's attribute keeps it as Name.
        /// </summary>
        public ButtonAttribute(string name)
        {
        }

        public ButtonAttribute(ButtonSizes size)
        {
        }
    }
}
