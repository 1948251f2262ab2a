// Stand-in for UnityEngine.EventSystems (Unity engine): IEventSystemHandler, IDragHandler, IEndDragHandler.
namespace UnityEngine.EventSystems
{
    public partial interface IEventSystemHandler
    {
    }

    public partial interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public partial interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
