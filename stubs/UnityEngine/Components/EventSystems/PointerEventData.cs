// Stand-in for UnityEngine.EventSystems (Unity engine): PointerEventData.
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
