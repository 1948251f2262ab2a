/*
 * Drives the in-game store page, which has panels of gold products, cash bundles priced in gold
 * and loot crates priced in gold, plus a rewarded-ad gold reward. Initialize maps crate IDs to
 * their cells and fills the price and sale labels from IAPManager data; Open shows the panel for
 * the given index and follows the choice selector's changes until close. The cash and crate flows
 * reject guests and check the gold balance, then open a purchase box whose confirm callback starts
 * the IAPManager or UserManager request. Message boxes stay open while a request is pending and
 * are closed by the result callbacks. A bought crate is handed to the loot page, which then opens.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using TMPro;
using PlayFab;

public class IAPPage : Page
{

    [Space(5)]
    public ChoiceSelector choiceSelector;

    [Space(5)]
    public List<GameObject> panels;

    //IAP
    public List<IAPCell> cashCell;
    /// <summary>
    /// Matched by position to the array from IAPManager.GetAllProducts.
    /// </summary>
    public List<IAPCell> goldCell;

    /// <summary>
    /// BuyLootBox and ShowLootStat take an index into this list; BuyLootBox also stores that index
    /// and GetLoot casts it to UserManager.LootBox.
    /// </summary>
    public List<CrateCell> allCrateCells;
    /// <summary>
    /// Built from allCrateCells in Initialize, keyed by crateID; a duplicate crateID makes Add
    /// throw there.
    /// </summary>
    public Dictionary<string, IAPCell> crateCell;

    [Space(5)]
    public TextMeshProUGUI salesText;
    /// <summary>
    /// Shown only while a sale runs for a non-guest, and hidden for as long as this page is open.
    /// </summary>
    public GameObject salesPanlGO;

    [Space(5)]
    public GameObject crateStatGO;
    public TextMeshProUGUI crateStatText;

    /// <summary>
    /// Labels for one product; the old-value holder is shown only during a sale when the current
    /// deal beats the old one.
    /// </summary>
    [System.Serializable]
    public class IAPCell
    {
        public Text costLabel;
        public TextMeshProUGUI valueLabel;
        public GameObject oldValueHolderGO;
        public Text oldValueLabel;
    }

    [System.Serializable]
    public class CrateCell
    {
        public string crateID;
        public string crateStats;
        public IAPCell cell;
    }

    /// <summary>
    /// Written by BuyCash and read later by the GetCash confirm callback.
    /// </summary>
    private int cashProductId;
    private int lootBoxId;

    /// <summary>
    /// Counts success callbacks for one cash purchase: the first increments it to 1, the second
    /// closes the message box and resets it to 0.
    /// </summary>
    private int cashPurchaseState;

    /// <summary>
    /// Set to 0, 1 or 2 for massive, epic or legendary crates and passed to the loot page; other
    /// IDs keep the previous value.
    /// </summary>
    private int lootType;

    public override void Initialize()
    {
        base.Initialize();

        this.crateCell = new Dictionary<string, IAPCell>();
        for (int i = 0; i < this.allCrateCells.Count; i++)
        {
            this.crateCell.Add(this.allCrateCells[i].crateID, this.allCrateCells[i].cell);
        }

        this.UpdateGoldCell();
        this.UpdateCashCell();
        this.UpdateCrateCell();
        this.salesPanlGO.SetActive(Singleton<IAPManager>.GetInstance().onSales && !UserManager.isGuestAccount);
    }

    public override void Open(int index = 0)
    {
        // Negative indices fall back to panel 0.
        index = index < 0 ? 0 : index;


        // Cancels a pending delayed hide and hides the crate stats at once, so the page never
        // opens with them showing.
        this.CancelInvoke("DisableLootStat");
        this.DisableLootStat();

        Singleton<CharacterMenuViewer>.GetInstance().SetCameraPosition(false, true);

        base.Open(index);



        this.choiceSelector.LocalSelect(index);


        // Removed again in close, so panel switching follows the selector only while the page is
        // open.
        this.choiceSelector.onChoiceChange += this.ChoiceChange;
        this.OpenPanels(index);

        Singleton<CharacterMenuViewer>.GetInstance().EnableScene(false);
        // The sales panel is hidden while the store is open; close restores it from the sale and
        // guest state.
        this.salesPanlGO.SetActive(false);
    }

    public override void close()
    {
        this.salesPanlGO.SetActive(Singleton<IAPManager>.GetInstance().onSales && !UserManager.isGuestAccount);
        this.choiceSelector.onChoiceChange -= this.ChoiceChange;
        base.close();
    }

    private void ChoiceChange(int index)
    {
        this.OpenPanels(index);
    }

    public void OpenPanels(int index)
    {
        // An index outside the list leaves every panel inactive.
        for (int i = 0; i < this.panels.Count; i++)
            this.panels[i].SetActive(i == index);
    }

    public void BuyGold(int storeProduct)
    {
		if (UserManager.isGuestAccount)
		{
			Singleton<PageManager>.GetInstance().OpenMessageBox("Cannot buy gold on a guest account", false, true);
			return;
		}

		// storeProduct is cast to the StoreProduct enum, so UI buttons pass that enum's integer;
		// the in-progress callback shows a blocking box that the result message replaces.
		Singleton<IAPManager>.GetInstance().BuyProduct((IAPManager.StoreProduct)storeProduct, new System.Action<string>(this.OnGoldPurchase), new System.Action(this.OnGoldPurchase_Inprogress));
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.TryBuy);
    }

    private void OnGoldPurchase(string message)
    {
        Singleton<PageManager>.GetInstance().OpenMessageBox(message, false);
    }

    private void OnGoldPurchase_Inprogress()
    {
        Singleton<PageManager>.GetInstance().OpenMessageBox("Getting Purchase", true);
    }


    public void BuyCash(int storeProduct)
    {
		if (UserManager.isGuestAccount)
		{
			Singleton<PageManager>.GetInstance().OpenMessageBox("Cannot buy cash on a guest account", false, true);
			return;
		}

		// The product and the success counter are set before the box opens, because the confirm
		// callback reads them later.
		this.cashProductId = storeProduct;
        this.cashPurchaseState = 0;

        // cashProductData is keyed by the product number; a missing key throws here before any box
        // opens.
        int cost = Singleton<IAPManager>.GetInstance().cashProductData[this.cashProductId].goldCost;
        int cashValue = Singleton<IAPManager>.GetInstance().cashProductData[this.cashProductId].cashValue;

        if (Singleton<UserManager>.GetInstance().canBuy("GO", cost))
        {
            // Confirming calls GetCash.
            Singleton<PageManager>.GetInstance().OpenPurchaseBox("Get Cash: $" + cashValue, cost, this.GetCash, null, false, "GO");
            SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.TryBuy);
        }
        else
        {
            Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough Gold\n Go to store", 2, this.GoToStore_Gold, null, true, "CA");
            SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.BuyFail);
        }
    }

    private void GetCash()
    {
        Singleton<PageManager>.GetInstance().OpenMessageBox("Getting cash:  " + Singleton<IAPManager>.GetInstance().cashProductData[this.cashProductId].cashValue, true);
        // Success and failure come back through OnBuyCashSuccess and OnBuyCashFailure, which close
        // the "Getting cash" box.
        Singleton<IAPManager>.GetInstance().BuyCashProduct((IAPManager.CashProduct)this.cashProductId, this.OnBuyCashSuccess, this.OnBuyCashFailure);
    }

    private void OnBuyCashSuccess()
    {
        // The box closes only on the second success call, for example 0 → 1 on the first call,
        // then close and back to 0 on the second.
        if(this.cashPurchaseState > 0)
        {
            Singleton<PageManager>.GetInstance().CloseMessageBox();
            this.cashPurchaseState = 0;
            SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.DefaultBought);
        }
        else
        {
            this.cashPurchaseState++;
        }

        
    }

    private void OnBuyCashFailure()
    {
        // Every failure is reported as a lack of gold and leads to the gold store panel.
        Singleton<PageManager>.GetInstance().CloseMessageBox();
        Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough Gold\n Go to store", 0, this.GoToStore_Gold, null, true, "GO");
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.BuyFail);

    }
	
	private void GoToStore_Gold ()
	{
		MainMenuPageManager manager = Singleton<PageManager>.GetInstance() as MainMenuPageManager;
		
		// Opens this same page on panel 2.
		manager.OpenPage(MainMenuPageManager.Pages.IAP_Page, 2,true);
	}

    public void BuyLootBox(int i)
    {
		if (UserManager.isGuestAccount)
		{
			Singleton<PageManager>.GetInstance().OpenMessageBox("Cannot buy crate on a guest account", false, true);
			return;
		}

		// Maps the cell index to its crateID and then to IAPManager's crate data; an ID missing
		// from that data throws here.
		int cost = Singleton<IAPManager>.GetInstance().crateProductData[this.allCrateCells[i].crateID].currentCost;
        string n = Singleton<IAPManager>.GetInstance().crateProductData[this.allCrateCells[i].crateID].crateName;

        if (Singleton<UserManager>.GetInstance().canBuy("GO", cost))
        {
            // The crate index is remembered only on the affordable path, for GetLoot to read after
            // confirmation.
            this.lootBoxId = i;

            Singleton<PageManager>.GetInstance().OpenPurchaseBox("Open " + n, cost, this.GetLoot, null, false, "GO");
            SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.TryBuy);
        }
        else
        {
            Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough Gold\n Go to store", 2, this.GoToStore_Gold, null, true, "CA");
            SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.BuyFail);
        }
    }

    public void ShowLootStat(int i)
    {
        // Cancelling stops an earlier CloseLootStat from hiding the panel that was just reopened.
        this.CancelInvoke("DisableLootStat");
        this.crateStatGO.SetActive(true);
        this.crateStatGO.GetComponent<EMOpenCloseMotion>().Open();

        this.crateStatText.text = this.allCrateCells[i].crateStats;
    }

    public void CloseLootStat()
    {
        this.crateStatGO.GetComponent<EMOpenCloseMotion>().Close();
        // The 0.65 s delay lets the close motion play before the object is deactivated.
        this.Invoke("DisableLootStat",0.65f);
    }

    private void DisableLootStat()
    {
        this.crateStatGO.SetActive(false);
    }

    private void GetLoot()
    {
        Singleton<PageManager>.GetInstance().OpenMessageBox("Getting Crate", true);

        switch ((UserManager.LootBox)lootBoxId)
        {
            case UserManager.LootBox.massive_box:
                lootType = 0;
                break;
            case UserManager.LootBox.epic_box:
                lootType = 1;
                break;
            case UserManager.LootBox.legendary_box:
                lootType = 2;
                break;
            default:
                break;
        }

        // The method group resolves to the GetLoot(LootBoxItem) overload for success; an
        // InsufficientFunds error swaps the pending box for the store prompt, and any other error
        // shows its message instead.
        Singleton<UserManager>.GetInstance().PurchaseLootBox((UserManager.LootBox)this.lootBoxId, this.GetLoot, (PlayFabError error) =>
        {

            if (error.Error == PlayFabErrorCode.InsufficientFunds)
            {
                Singleton<PageManager>.GetInstance().CloseMessageBox();
                Singleton<PageManager>.GetInstance().OpenPurchaseBox("Not enough Gold\n Go to store", 0, GoToStore_Gold, null, true, "CA");
                SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.BuyFail);
                return;
            }
            else
            {
                Singleton<PageManager>.GetInstance().OpenMessageBox(error.ErrorMessage, false, true);
            }
        });
    }

    private void GetLoot(LootBoxItem lootBoxItem)
    {
        Singleton<PageManager>.GetInstance().CloseMessageBox();

        // The loot page is given its type and item before it is opened, with IAP_Page passed along
        // with the item.
        LootPage lootPage = (Singleton<PageManager>.GetInstance() as MainMenuPageManager).GetPage(MainMenuPageManager.Pages.Loot_Page) as LootPage;
        
        lootPage.SetLootType(this.lootType);
        lootPage.SetLootItem(lootBoxItem, MainMenuPageManager.Pages.IAP_Page);

        (Singleton<PageManager>.GetInstance() as MainMenuPageManager).OpenPage(MainMenuPageManager.Pages.Loot_Page);
    }


    public void GetFreeGold()
    {
        if (UserManager.isGuestAccount)
        {
            Singleton<PageManager>.GetInstance().OpenMessageBox("Cannot get free gold on a guest account", false, true);
            return;
        }

        // A missing ad shows a message, and a completed ad continues in AdSuccess.
        Singleton<UserManager>.GetInstance().ShowRewardedAd(this.AdSuccess, () => Singleton<PageManager>.GetInstance().OpenMessageBox("Ad not available", false, true));
    }

    private void AdSuccess()
    {
        Singleton<PageManager>.GetInstance().OpenMessageBox("Updating...",true);
        // Grants 10 "GO" through NetworkConnector; RewardRecieved closes the "Updating..." box.
        Singleton<NetworkConnector>.GetInstance().addVirtualCurrency(this.RewardRecieved, "GO", 10);
    }
	
    

    private void RewardRecieved()
    {
        Singleton<PageManager>.GetInstance().CloseMessageBox();
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.DefaultBought);
    }

    private void UpdateGoldCell()
    {
        try
        {
            Product[] allProducts = Singleton<IAPManager>.GetInstance().GetAllProducts();

            bool isSales = Singleton<IAPManager>.GetInstance().onSales;
            
            this.salesText.text = isSales ? Singleton<IAPManager>.GetInstance().salesName : string.Empty;

            // Cell i shows product i, so the store's product order must match the cell order;
            // fewer products than cells throws, the catch logs it, and the remaining cells keep
            // their old text.
            for (int i = 0; i < this.goldCell.Count; i++)
            {
                int value = Singleton<IAPManager>.GetInstance().GetProductValue(allProducts[i].definition.id, true);
                int oldValue = Singleton<IAPManager>.GetInstance().GetProductValue(allProducts[i].definition.id, false);
                this.goldCell[i].costLabel.text = allProducts[i].metadata.localizedPriceString;
                this.goldCell[i].valueLabel.text = value.ToString();

                // The old value shows only during a sale when the current value is higher, for
                // example 120 shown with 100 as the old value.
                if (value > oldValue && isSales)
                {
                    this.goldCell[i].oldValueLabel.text = oldValue.ToString();
                    this.goldCell[i].oldValueHolderGO.SetActive(true);
                }
                else
                {
                    this.goldCell[i].oldValueHolderGO.SetActive(false);
                }
            }

        }
        catch
        {
            Debug.Log("Not initialzed properly");
        }
    }

    private void UpdateCashCell()
    {
        try
        {
            bool isSales = Singleton<IAPManager>.GetInstance().onSales;

            Dictionary<int, IAPManager.CashProductData> cashPData = Singleton<IAPManager>.GetInstance().cashProductData;

            foreach (KeyValuePair<int, IAPManager.CashProductData> kvp in cashPData)
            {
                int cost = kvp.Value.goldCost;
                int cost_out = kvp.Value.oldCost;

                // Product keys start at 1, so key 1 fills cashCell[0].
                int j = kvp.Key - 1;
                this.cashCell[j].costLabel.text = cost.ToString();
                
                this.cashCell[j].valueLabel.text = kvp.Value.cashValue.ToString();

                // During a sale a cheaper cost shows the old one, for example cost 80 with 100 as
                // the old cost; otherwise the holder is hidden.
                if (cost < cost_out && isSales)
                {
                    this.cashCell[j].oldValueLabel.text = cost_out.ToString();
                    this.cashCell[j].oldValueHolderGO.SetActive(true);

                }
                else
                {
                    this.cashCell[j].oldValueHolderGO.SetActive(false);
                }
            }
        }
        catch
        {
            Debug.Log("Not initialzed properly");
        }
    }


    private void UpdateCrateCell()
    {
        try
        {
            bool isSales = Singleton<IAPManager>.GetInstance().onSales;

            Dictionary<string, IAPManager.CrateProductData> cratePData = Singleton<IAPManager>.GetInstance().crateProductData;


            foreach (KeyValuePair<string, IAPManager.CrateProductData> kvp in cratePData)
            {
                int cost = kvp.Value.currentCost;
                int cost_out = kvp.Value.oldCost;

                // Every crate product ID must also appear in crateCell; a missing ID throws and
                // stops the remaining crate updates.
                this.crateCell[kvp.Key].costLabel.text = cost.ToString();

                if (cost < cost_out && isSales)
                {
                    this.crateCell[kvp.Key].oldValueLabel.text = cost_out.ToString();
                    this.crateCell[kvp.Key].oldValueHolderGO.SetActive(true);
                }
                else
                {
                    this.crateCell[kvp.Key].oldValueHolderGO.SetActive(false);

                }

            }
        }
        catch
        {
            Debug.Log("Not initialzed properly");
        }

    }
}
