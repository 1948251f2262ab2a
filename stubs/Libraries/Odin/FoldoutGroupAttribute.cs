// Stand-in for Sirenix.OdinInspector (Odin Inspector): FoldoutGroupAttribute (editor only).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public partial class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName)
        {
        }

        /// <summary>
        /// Both arguments are discarded; Odin keeps the group name and Expanded.
        /// </summary>
        public FoldoutGroupAttribute(string groupName, bool expanded)
        {
        }
    }
}
