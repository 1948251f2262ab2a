// Stand-in for Sirenix.OdinInspector (Odin Inspector): ShowIfAttribute (editor only).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public partial class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition)
        {
        }

        /// <summary>
        /// Both arguments are discarded; Odin's attribute stores them.
        /// </summary>
        public ShowIfAttribute(string condition, object optionalValue)
        {
        }
    }
}
