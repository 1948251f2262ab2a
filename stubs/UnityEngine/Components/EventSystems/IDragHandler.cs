// Stand-in for UnityEngine.EventSystems (Unity engine): IDragHandler, IEndDragHandler.
namespace UnityEngine.EventSystems
{
    public partial interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public partial interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
