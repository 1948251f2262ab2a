/*
 * Shows every option of one weapon part type as icon buttons, keeps the index of the option in
 * focus, and offers one matching action button. The action is select, selected marker, buy with
 * cash, or level too low with a gold price. Initialize must run before Show, since Show reads the
 * part list's current weapon. Purchases go through PageManager confirmation boxes and then
 * WeaponManager.UnlockPart. Its success and failure callbacks update the option data, the buttons
 * and the message boxes. currentIndex ties the option list, the icon buttons and the purchase
 * callbacks together, so it must not change while a purchase is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class WeaponPartOptionComponent : MonoBehaviour, IListComponent 
{
    public GameObject buttonPrefab;
    public GameObject panelGameObject;
    public Transform parent;

    [Header("Text")]
    [Space(3)]
    public TextMeshProUGUI partCostText;
    public TextMeshProUGUI partGoldCostText;
    public TextMeshProUGUI partLevelText;

    [Space(3)]
    public List<GameObject> buttons;

    /// <summary>
    /// Distance kept between the top of the scroll content and the selected button when testSet
    /// positions the list.
    /// </summary>
    public float selectionOffset = 200;

    /// <summary>
    /// Button the list scrolls to. It is the selected option's button, or the first button when
    /// none is selected.
    /// </summary>
    private RectTransform selectedTransform;
    private WeaponPartListComponent weaponPartList;
    private WeaponPartComponent allWeaponPartsCache;
    private WeaponSelectionPage weaponSelectionpage;

    /// <summary>
    /// Option data for the shown part type. Indices match allChoiceButtons and the keys given to
    /// the buttons.
    /// </summary>
    private List<PartOption> currentPartOptions;
    private List<IconButton> allChoiceButtons;
    private WeaponPartType currentPartType;
    private int currentIndex;
    public void Initialize(WeaponPartListComponent weaponPartListComponent, WeaponSelectionPage _weaponSelectionPage)
    {
        weaponPartList = weaponPartListComponent;
        weaponSelectionpage = _weaponSelectionPage;
        allChoiceButtons = new List<IconButton>();
    }

    public void Open()
    {
        if (allChoiceButtons == null)
        {
            allChoiceButtons = new List<IconButton>();
        }
        panelGameObject.SetActive(true);
    }

    public void Click(string value)
    {

    }

    /// <summary>
    /// value is the button key, which is the option index. The matching button is activated, the
    /// others deactivated, and the matching button's label text is passed to the part list.
    /// </summary>
    public void Click(int value)
    {
        for (int i = 0; i < allChoiceButtons.Count; i++)
        {
            allChoiceButtons[i].Active(allChoiceButtons[i].key == value);
            if (allChoiceButtons[i].key == value)
            {
                weaponPartList.AddWeaponPart(currentPartType, allChoiceButtons[i].iconName.text);
            }
        }
        currentIndex = value;
        UpdateButton();
    }

    public void Close()
    {
        panelGameObject.SetActive(false);
        weaponPartList.UnSelect();
    }

    public void Show(WeaponPartComponent allWeaponParts)
    {
        // If no option reports itself as selected, the first option drives the action buttons and
        // the scroll.
        currentIndex = 0;
        currentPartType = allWeaponParts.partType;
        Open();

        // Buttons from the previous part type are destroyed before new ones are built, so keys
        // restart at 0.
        for (int i = 0; i < allChoiceButtons.Count; i++)
        {
            Destroy(allChoiceButtons[i].gameObject);
        }
        allChoiceButtons.Clear();
        if (currentPartOptions == null)
        {
            currentPartOptions = new List<PartOption>();
        }

        if (currentPartOptions != null)
        {
            currentPartOptions.Clear();
        }

        allWeaponPartsCache = allWeaponParts;
        currentPartOptions = allWeaponPartsCache.ToPartOption();

        for (int i = 0; i < currentPartOptions.Count; i++)
        {
            bool isSelected = Singleton<WeaponManager>.GetInstance().isPartSelected(weaponPartList.currentWeapon.weaponID, currentPartType, currentPartOptions[i].Name);
            // If several options report selected, the last one wins.
            currentIndex = (isSelected) ? i : currentIndex;
            IconButtonData data = new IconButtonData()
            {
                key = (i),
                text = currentPartOptions[i].Name,
                locked = !currentPartOptions[i].Unlocked,
                icon = Singleton<WeaponPartViewHolderManager>.GetInstance().GetPartIcon(currentPartType, currentPartOptions[i].Name),
                selected = isSelected
            };
            currentPartOptions[i].Selected = isSelected;

            CreateButton(data);
        }

        UpdateButton();
        // Scrolls to the selected button after a 0.2 s delay rather than immediately.
        Invoke("testSet", 0.2f);
    }

    private void testSet()
    {
        // Puts the selected button selectionOffset below the top. For example, a button at y -600
        // with offset 200 sets the content y to 400.
        parent.rectTransform().anchoredPosition = new Vector2(parent.rectTransform().anchoredPosition.x, -selectedTransform.anchoredPosition.y - selectionOffset);
    }

    private void CreateButton(IconButtonData _data)
    {
        GameObject go = Instantiate(buttonPrefab);
        allChoiceButtons.Add(go.GetComponent<IconButton>());
        go.transform.SetParent(parent, false);
        go.GetComponent<IconButton>().Initialize(_data, this);
        // The first button is always stored, and a later selected button replaces it.
        if (_data.selected || _data.key == 0)
        {
            selectedTransform = go.GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// Hides all four action buttons and then shows at most one. Index 0 marks a selected option, 1
    /// selects an unlocked one, 2 buys a locked part whose level requirement is met, and 3 shows
    /// the gold price and required level. It reads currentPartOptions[currentIndex], so
    /// currentIndex must point into that list.
    /// </summary>
    private void UpdateButton()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].SetActive(false);
        }

        // Guests only ever see the selected marker. A locked weapon on a full account shows no
        // action button.
        if (UserManager.isGuestAccount == true)
        {
            if (currentPartOptions[currentIndex].Selected == true)
            {
                buttons[0].SetActive(true);
                buttons[0].GetComponent<EMOpenCloseMotion>().Open(true);
            }
        }
        else if (weaponPartList.currentWeapon.unlocked)
        {
            if (currentPartOptions[currentIndex].Unlocked == true)
            {
                if (currentPartOptions[currentIndex].Selected == true)
                {
                    buttons[0].SetActive(true);
                    buttons[0].GetComponent<EMOpenCloseMotion>().Open(true);
                }
                else
                {
                    buttons[1].SetActive(true);
                    buttons[1].GetComponent<EMOpenCloseMotion>().Open(true);
                }
            }
            else
            {
                WeaponViewPart viewPart = Singleton<WeaponPartViewHolderManager>.GetInstance().GetPartWeaponViewPart(currentPartOptions[currentIndex].partType, currentPartOptions[currentIndex].Name);

                if (weaponPartList.currentWeapon.Level >= viewPart.WeaponLevel)
                {
                    partCostText.text = viewPart.Cost.ToString();
                    buttons[2].SetActive(true); // cash
                    buttons[2].GetComponent<EMOpenCloseMotion>().Open(true);
                }
                else
                {
                    partGoldCostText.text = VirtualCurrency.CashToGold(viewPart.Cost).ToString();
                    partLevelText.text = viewPart.WeaponLevel.ToString();
                    buttons[3].SetActive(true); // too low
                    buttons[3].GetComponent<EMOpenCloseMotion>().Open(true);
                    if (Singleton<RougeGameManager>.GetInstance().gameTitleData.useGoldUnlock == true)
                    {
                    }
                }
            }
        }
    }

    private WeaponViewPart GetSelectedViewPart()
    {
        return Singleton<WeaponPartViewHolderManager>.GetInstance().GetPartWeaponViewPart(currentPartOptions[currentIndex].partType, currentPartOptions[currentIndex].Name);
    }

    /// <summary>
    /// Checks the weapon level and the cash balance before offering a confirmation. Confirming
    /// calls BuyWithCash.
    /// </summary>
    public void BuyPart_WithCash()
    {
        WeaponViewPart viewPart = GetSelectedViewPart();

        if (weaponPartList.currentWeapon.Level >= viewPart.WeaponLevel)
        {
            if (Singleton<UserManager>.GetInstance().canBuy("CA", viewPart.Cost) == true)
            {
                Singleton<PageManager>.GetInstance().OpenPurchaseBox("Buy " + currentPartOptions[currentIndex].Name, viewPart.Cost, BuyWithCash, null, false, "CA");
            }
            else
            {
                Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough cash\n Go to store", 0, GoToStore_Cash, null, true, "CA");
            }
        }
        else
        {
            Singleton<PageManager>.GetInstance().OpenMessageBox("Cannot unlock " + currentPartOptions[currentIndex].Name, false, true);
        }
    }

    /// <summary>
    /// The gold path converts the cash price with CashToGold and does not check the weapon level
    /// first.
    /// </summary>
    public void BuyPart_WithGold()
    {
        WeaponViewPart viewPart = GetSelectedViewPart();

        int goldCost = VirtualCurrency.CashToGold(viewPart.Cost);

        if (Singleton<UserManager>.GetInstance().canBuy("GO", goldCost) == true)
        {
            Singleton<PageManager>.GetInstance().OpenPurchaseBox("Buy " + currentPartOptions[currentIndex].Name, goldCost, BuyWithGold, null, false, "GO");
        }
        else
        {
            Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough Gold\n Go to store", 0, GoToStore_Gold, null, true, "GO");
        }
    }

    /// <summary>
    /// The cash and gold store routes differ only in the index passed to OpenPage.
    /// </summary>
    private void GoToStore_Cash()
    {
        MainMenuPageManager pageManager = Singleton<PageManager>.GetInstance() as MainMenuPageManager;
        pageManager.OpenPage(MainMenuPageManager.Pages.IAP_Page, 1, false);
    }

    private void GoToStore_Gold()
    {
        MainMenuPageManager pageManager = Singleton<PageManager>.GetInstance() as MainMenuPageManager;
        pageManager.OpenPage(MainMenuPageManager.Pages.IAP_Page, 2, false);
    }

    public void BuyWithCash()
    {
        // The "Buying" box shows only when UnlockPart returns true. Bought or the failure handler
        // then closes or replaces it.
        if (Singleton<WeaponManager>.GetInstance().UnlockPart(weaponPartList.currentWeapon.weaponID, currentPartType, currentPartOptions[currentIndex].Name, "CA", Bought, CashPurchaseFailed) == true)
        {
            Singleton<PageManager>.GetInstance().OpenMessageBox("Buying " + currentPartOptions[currentIndex].Name, true, false);
        }
    }

    /// <summary>
    /// Maps the purchase error code to a message. The buy-fail sound plays for every code, None
    /// included.
    /// </summary>
    private void CashPurchaseFailed(int _errorType, bool playfabError)
    {
        switch ((PurchaseObject.ErrorType)_errorType)
        {
            case PurchaseObject.ErrorType.None:
                break;
            case PurchaseObject.ErrorType.NotFound:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Weapon is currently LOCKED, Try again later", false, true);
                break;
            case PurchaseObject.ErrorType.InsufficientLevel:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Weapon level is too low", false, true);
                break;
            case PurchaseObject.ErrorType.InsufficientFunds:
                // The busy box is closed before the store prompt opens.
                Singleton<PageManager>.GetInstance().CloseMessageBox();
                Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough cash\n Go to store", 0, GoToStore_Cash, null, true, "CA");
                break;
            case PurchaseObject.ErrorType.WrongParameter:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Input value is wrong, contact developer", false, true);
                break;
            default:
                break;
        }

        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.BuyFail);
    }

    public void BuyWithGold()
    {
        if (Singleton<WeaponManager>.GetInstance().UnlockPart(weaponPartList.currentWeapon.weaponID, currentPartType, currentPartOptions[currentIndex].Name, "GO", Bought, GoldPurchaseFailed) == true)
        {
            Singleton<PageManager>.GetInstance().OpenMessageBox("Buying " + currentPartOptions[currentIndex].Name, true, false);
        }
    }

    private void GoldPurchaseFailed(int _errorType, bool playfabError)
    {
        switch ((PurchaseObject.ErrorType)_errorType)
        {
            case PurchaseObject.ErrorType.None:
                break;
            case PurchaseObject.ErrorType.NotFound:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Part is currently LOCKED, Try again later", false, true);
                break;
            case PurchaseObject.ErrorType.InsufficientLevel:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Weapon level is too low", false, true);
                break;
            case PurchaseObject.ErrorType.InsufficientFunds:
                Singleton<PageManager>.GetInstance().CloseMessageBox();
                Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough Gold\n Go to store", 0, GoToStore_Gold, null, true, "GO");
                break;
            case PurchaseObject.ErrorType.WrongParameter:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Input value is wrong, contact developer", false, true);
                break;
            default:
                break;
        }

        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.BuyFail);
    }

    /// <summary>
    /// Marks the option at currentIndex unlocked and unlocks its button. It does not select the
    /// part, so the action refresh then offers the select button.
    /// </summary>
    private void Bought()
    {
        Singleton<PageManager>.GetInstance().CloseMessageBox();
        currentPartOptions[currentIndex].Unlocked = true;
        allChoiceButtons[currentIndex].GetComponent<IconButton>().Lock(false);
        UpdateButton();
    }

    /// <summary>
    /// Records the choice with WeaponManager and marks only currentIndex as selected in both the
    /// data and the buttons. It then refreshes the weapon stats and the action button.
    /// </summary>
    public void SelectPart()
    {
        Singleton<WeaponManager>.GetInstance().SelectPart(weaponPartList.currentWeapon.weaponID, currentPartType, currentPartOptions[currentIndex].Name);

        for (int i = 0; i < allChoiceButtons.Count; i++)
        {
            currentPartOptions[i].Selected = (i == currentIndex);
            allChoiceButtons[i].GetComponent<IconButton>().Select(i == currentIndex);
        }
        weaponSelectionpage.UpdateWeaponStat();
        UpdateButton();
    }

    public void Update()
    {
        // Pressing Space through ControlFreak2 input closes the panel and unselects the part list.
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Space))
        {
            Close();
        }
    }
}
