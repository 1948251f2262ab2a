// Stand-in for UnityEngine.UI (Unity UI): Button — a control whose onClick the host invokes for a click.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
