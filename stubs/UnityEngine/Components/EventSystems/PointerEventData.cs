// Stand-in for UnityEngine.EventSystems (Unity engine): PointerEventData — a pointer (touch or mouse) event: how far the
// pointer moved since the last event.
namespace UnityEngine.EventSystems
{
    public partial class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem)
            : base(eventSystem)
        {
        }

        public Vector2 delta { get; set; }
    }
}
