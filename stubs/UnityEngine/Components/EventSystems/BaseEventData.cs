// Stand-in for UnityEngine.EventSystems (Unity engine): BaseEventData.
namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
        private readonly EventSystem system;

        public BaseEventData(EventSystem eventSystem)
        {
            system = eventSystem;
        }
    }
}
