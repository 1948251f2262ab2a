// Stand-in for Sirenix.OdinInspector (Odin Inspector): FoldoutGroupAttribute (editor only).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public partial class FoldoutGroupAttribute : Attribute
    {
        public string GroupName;
        public bool Expanded;

        public FoldoutGroupAttribute(string groupName)
        {
            GroupName = groupName;
        }

        public FoldoutGroupAttribute(string groupName, bool expanded)
        {
            GroupName = groupName;
            Expanded = expanded;
        }
    }
}
