// Stand-in for UnityEngine.EventSystems (Unity engine): BaseEventData — the data of a UI event, made for an EventSystem.
namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
        // The event system the event belongs to (the stand-in sends no events itself).
        private readonly EventSystem system;

        public BaseEventData(EventSystem eventSystem)
        {
            system = eventSystem;
        }
    }
}
