// Stand-in for Sirenix.OdinInspector (Odin Inspector): ButtonAttribute — shows a method as an editor button (editor only; no effect at run time).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public partial class ButtonAttribute : Attribute
    {
        public string Name;
        public int ButtonHeight;

        public ButtonAttribute()
        {
        }

        public ButtonAttribute(string name)
        {
            Name = name;
        }

        public ButtonAttribute(ButtonSizes size)
        {
            ButtonHeight = (int)size;
        }
    }
}
