// Stand-in for Sirenix.OdinInspector (Odin Inspector): ShowInInspectorAttribute (editor only).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public partial class ShowInInspectorAttribute : Attribute
    {
    }
}
