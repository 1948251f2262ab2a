using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One touch control in the layout editor: the player drags it, and where it is dropped is
/// reported to its owner (GameButtonCustomizer), which saves the layout.
/// </summary>
public class UICustomizerComponent : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public ControlRigController.RigElement rigElement;

    private ICustomizableUIComponent owner;
    private RectTransform rectTransform;

    public void InitComponent(ICustomizableUIComponent _owner)
    {
        owner = _owner;
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetUIPosition(Vector2 position)
    {
        GetComponent<RectTransform>().anchoredPosition = position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        rectTransform.anchoredPosition += eventData.delta;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        owner.SetUI(rigElement, rectTransform.anchoredPosition);
    }
}
