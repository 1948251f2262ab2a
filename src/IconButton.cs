using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of an IListComponent's list with a label, an icon and three marks: locked, selected
/// (the item in use) and active (the item being looked at). A click reports the key to the list.
/// </summary>
public class IconButton : MonoBehaviour
{
    public int key;
    public TextMeshProUGUI iconName;
    public Image icon;
    public GameObject lockObject;
    public GameObject selectedObject;
    public GameObject activeObject;

    private IListComponent listComponent;

    public void Initialize(IconButtonData data, IListComponent list)
    {
        key = data.key;
        iconName.text = data.text;
        icon.sprite = data.icon;
        listComponent = list;
        Lock(data.locked);
        Select(data.selected);
        Active(false);
    }

    /// <summary>
    /// The button's click (UI).
    /// </summary>
    public void Click()
    {
        listComponent.Click(key);
    }

    public void Lock(bool locked)
    {
        lockObject.SetActive(locked);
    }

    public void Select(bool selected)
    {
        selectedObject.SetActive(selected);
    }

    public void Active(bool active)
    {
        activeObject.SetActive(active);
    }
}
