// Stand-in for UnityEngine.EventSystems (Unity engine): PointerEventData.
namespace UnityEngine.EventSystems
{
    public partial class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 delta { get; set; }
    }
}
