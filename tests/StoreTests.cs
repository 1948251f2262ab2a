/*
 * Checks the in-game store against the fake PlayFab server. Each test logs in a fresh account,
 * opens a store tab by index, buys something or watches an ad, and then compares the server's
 * balances with those the UserManager holds. Going by the assertions, a new account starts with 50
 * gold and 1000 cash. PaidStore takes the place of the platform store so that one purchase can be
 * driven through IAPManager directly.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    static UserManager User => UserManager.GetInstance();
    static PageManager Pages => PageManager.GetInstance();
    /// <summary>
    /// The PlayFab id of the account the current session logged in with.
    /// </summary>
    static string Id => PlayFabServer.SessionPlayFabId;

    static void AssertBalance(string currency, int amount)
    {
        Assert.Equal(amount, PlayFabServer.GetBalance(Id, currency));
        // GO is compared with the local Gold, and any other currency with Cash.
        Assert.Equal(amount, currency == "GO" ? (int)User.Gold : (int)User.Cash);
    }

    string OpenStore(int panel)
    {
        // The panel index picks the tab: 0 holds crates, 1 buys cash with gold and 2 buys gold.
        return Do("click MainMenuPageManager.OpenPage IAP_Page", "click IAPPage.OpenPanels " + panel, "show IAPPage");
    }

    // Logs in again with the saved account, so the game reads the balances the server holds now.
    void Relog()
    {
        Restart();
        Until(() => InScene(RougeGameManager.GameScenes.ConnectionScene));
        StandIn.Engine.RunFrames(2);
        Do("click ConnectionSceneControl.Connect");
        Until(() => InScene(RougeGameManager.GameScenes.MainMenu) && Host.Find(typeof(MainPage)) != null);
    }

    [Fact]
    public void BuyingGoldWithRealMoneyGrantsNothing()
    {
        StartLoggedIn("gold8");
        string shown = OpenStore(2);
        Assert.Contains("gold1 cost: $0.99", shown);
        Assert.Contains("gold6 value: 6000", shown);

        Do("click IAPPage.BuyGold 1", "wait 1");
        // The purchase reaches the store once, for p_id_1, yet the gold stays at 50 and the log
        // never reports gold added.
        Assert.Equal(new[] { "p_id_1" }, Store.Attempts);
        AssertBalance("GO", 50);
        Assert.DoesNotContain("Added gold", Output);
    }

    // A store of the test's own that reports the purchase paid, with a Google receipt PlayFab cannot validate.
    class PaidStore : IStoreController, IExtensionProvider
    {
        public IStoreListener listener;

        public ProductCollection products { get; } = new ProductCollection(new[] { new Product(new ProductDefinition("p_id_2", ProductType.Consumable),
            new ProductMetadata("$1.99"), "{\"Store\":\"GooglePlay\",\"Payload\":\"{\\\"json\\\":\\\"{}\\\",\\\"signature\\\":\\\"sig\\\"}\"}") });

        public void InitiatePurchase(Product product)
        {
            PurchaseEventArgs args = new PurchaseEventArgs();
            // Sets purchasedProduct by reflection and passes the args straight to the listener, so
            // the purchase completes within the click.
            typeof(PurchaseEventArgs).GetProperty("purchasedProduct").SetValue(args, product);
            listener.ProcessPurchase(args);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            // No extensions are offered; default(T) is null for reference types.
            return default(T);
        }
    }

    [Fact]
    public void AReceiptPlayFabDoesNotValidateGrantsNothing()
    {
        StartLoggedIn("receipt8");
        PaidStore store = new PaidStore { listener = IAPManager.GetInstance() };
        // From here IAPManager sends purchases to this store. The finally block resets it to null
        // so later tests do not use it.
        IAPManager.GetInstance().OnInitialized(store, store);
        try
        {
            OpenStore(2);
            Do("click IAPPage.BuyGold 2", "wait 1");
            // The busy indicator must be gone, showing the flow ended, while both balances keep
            // their starting values.
            Assert.False(Pages.messageBusyGO.activeSelf);
            AssertBalance("GO", 50);
            AssertBalance("CA", 1000);
        }
        finally
        {
            IAPManager.GetInstance().OnInitialized(null, null);
        }
    }

    [Fact]
    public void BuyingCashWithGoldMovesBothBalances()
    {
        StartLoggedIn("cash8");
        string shown = OpenStore(1);
        Assert.Contains("cash1 cost: 10", shown);
        Assert.Contains("cash1 value: 500", shown);

        Do("click IAPPage.BuyCash 1");
        Assert.Equal("Get Cash: $500", Pages.purchaseTitleText.text);
        Do("click PageManager.PurchaseConfirm", "wait 1");
        // 10 gold buys 500 cash, so 50 - 10 leaves 40 gold and 1000 + 500 gives 1500 cash.
        AssertBalance("GO", 40);
        AssertBalance("CA", 1500);
        Assert.False(Pages.messageBoxGO.activeSelf);
    }

    [Fact]
    public void BuyingACrateWithGoldDealsItsCardsAndChargesTheGold()
    {
        StartLoggedIn("crate8");
        PlayFabServer.SetBalance(Id, "GO", 200);
        // Logging in again makes the game load the 200 gold just set on the server.
        Relog();
        Assert.Contains("massive_box cost: 100", OpenStore(0));

        // The server charges the gold itself: when it holds too little, the store is offered and nothing is dealt.
        PlayFabServer.SetBalance(Id, "GO", 50);
        Do("click IAPPage.BuyLootBox 0", "click PageManager.PurchaseConfirm", "wait 1");
        Assert.Equal("Not enough Gold\n Go to store", Pages.purchaseTitleText.text);
        Assert.Equal(50, PlayFabServer.GetBalance(Id, "GO"));

        // With exactly the crate's cost of 100 the purchase goes through and leaves 0 gold.
        PlayFabServer.SetBalance(Id, "GO", 100);
        Do("click IAPPage.BuyLootBox 0");
        Assert.Equal("Open Massive Crate", Pages.purchaseTitleText.text);
        Do("click PageManager.PurchaseConfirm", "wait 2");
        LootPage loot = (LootPage)Host.Find(typeof(LootPage));
        Assert.True(loot != null && loot.isActive);
        AssertBalance("GO", 0);
        LootCardComponent[] cards = loot.GetComponentsInChildren<LootCardComponent>();
        Assert.Equal(4, cards.Length);
        foreach (LootCardComponent card in cards)
        {
            card.Flip();
        }
        // Once all four cards are flipped, the store page must return within five seconds with
        // local cash matching the server.
        Assert.True(Until(() => ((IAPPage)Host.Find(typeof(IAPPage)))?.isActive == true, 5f));
        Assert.Equal(PlayFabServer.GetBalance(Id, "CA"), (int)User.Cash);
    }

    [Fact]
    public void NotEnoughGoldOffersTheStore()
    {
        StartLoggedIn("poor8");
        OpenStore(1);
        // Option 5 costs more gold than the account holds; confirming the dialog opens the gold
        // tab.
        Do("click IAPPage.BuyCash 5");
        Assert.Equal("Not enough Gold\n Go to store", Pages.purchaseTitleText.text);
        Do("click PageManager.PurchaseConfirm");
        Assert.True(((IAPPage)Host.Find(typeof(IAPPage))).panels[2].activeSelf);

        OpenStore(0);
        Do("click IAPPage.BuyLootBox 0");
        Assert.Equal("Not enough Gold\n Go to store", Pages.purchaseTitleText.text);
        AssertBalance("GO", 50);
        AssertBalance("CA", 1000);
    }

    [Fact]
    public void WatchingAnAdAddsTenGold()
    {
        StartLoggedIn("viewer8");
        OpenStore(2);
        Do("click IAPPage.GetFreeGold", "wait 1");
        // A completed ad adds 10 gold (50 to 60); a skipped one only shows a message.
        AssertBalance("GO", 60);
        Assert.False(Pages.messageBoxGO.activeSelf);

        Ads.SetNextResult(ShowResult.Skipped);
        Do("click IAPPage.GetFreeGold", "wait 1");
        Assert.Equal("Ad not available", Pages.messageText.text);
        AssertBalance("GO", 60);
    }

    [Fact]
    public void GuestsAreRefused()
    {
        Start();
        Until(() => InScene(RougeGameManager.GameScenes.ConnectionScene));
        StandIn.Engine.RunFrames(2);
        Do("click ConnectionSceneControl.PlayAsGuest");
        Assert.True(Until(() => InScene(RougeGameManager.GameScenes.MainMenu) && Host.Find(typeof(MainPage)) != null));
        OpenStore(2);
        // Pairs each refused action with the words its message must contain, such as BuyCash 1
        // with "Cannot buy cash on a guest account".
        string[] refusals = { "BuyGold 1", "BuyCash 1", "BuyLootBox 0", "GetFreeGold" };
        string[] what = { "buy gold", "buy cash", "buy crate", "get free gold" };
        for (int i = 0; i < refusals.Length; i++)
        {
            Do("click IAPPage." + refusals[i], "wait 1");
            Assert.Equal("Cannot " + what[i] + " on a guest account", Pages.messageText.text);
            Assert.False(Pages.purchaseBoxGO.activeSelf);
        }
        // No store attempt or ad was made for the guest, and its gold stays at 50.
        Assert.Empty(Store.Attempts);
        Assert.Empty(Ads.Shown);
        AssertBalance("GO", 50);
    }
}
