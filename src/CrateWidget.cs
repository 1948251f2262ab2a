using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One match-crate slot of the main page: shows the earned crate at its index of
/// UserManager.matchCrates (or the empty slot) and opens it through the page when pressed.
/// </summary>
public class CrateWidget : MonoBehaviour
{
    public Image crateIcon;
    public GameObject emptyGO;

    private MainPage page;
    private int index;

    public void Initialize(MainPage _page, int _index)
    {
        page = _page;
        index = _index;

        string crate = Singleton<UserManager>.GetInstance().matchCrates[index];
        bool hasCrate = !string.IsNullOrEmpty(crate);

        emptyGO.SetActive(!hasCrate);
        crateIcon.gameObject.SetActive(hasCrate);
        if (hasCrate)
        {
            crateIcon.sprite = page.lootBoxIcons[crate == "WINNER" ? 1 : 0];
        }
    }

    /// <summary>
    /// The slot's button.
    /// </summary>
    public void OpenCrate()
    {
        if (!string.IsNullOrEmpty(Singleton<UserManager>.GetInstance().matchCrates[index]))
        {
            page.OpenMatchCrate(index);
        }
    }
}
