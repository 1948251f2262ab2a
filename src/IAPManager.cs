using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.MiniJSON;

public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    public static string PRODUCT_1 = "p_id_1";
    public static string PRODUCT_2 = "p_id_2";
    public static string PRODUCT_3 = "p_id_3";
    public static string PRODUCT_4 = "p_id_4";
    public static string PRODUCT_5 = "p_id_5";
    public static string PRODUCT_6 = "p_id_6";
    public enum StoreProduct { PRODUCT_1 = 1, PRODUCT_2 = 2, PRODUCT_3 = 3, PRODUCT_4 = 4, PRODUCT_5 = 5, PRODUCT_6 = 6 };
    public enum CashProduct { PRODUCT_1 = 1, PRODUCT_2 = 2, PRODUCT_3 = 3, PRODUCT_4 = 4, PRODUCT_5 = 5 };
 
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public ProductData productData;
    public bool onSales;

    public string salesName = string.Empty;

    public Dictionary<StoreProduct, GoldProductData> storeProductValue;
    public Dictionary<int, CashProductData> cashProductData;
    public Dictionary<string, CrateProductData> crateProductData;

    System.Action<string> iapReturnMethod;
    System.Action iapInprogressMethod;

    [Serializable]
    public class ProductData
    {
        public bool onSales;
        public string salesName;
        public List<CrateProductData> crateProductData;
        public List<CashProductData> cashProductData;
        public List<GoldProductData> goldProductData;
    }

    [Serializable]
    public class GoldProductData
    {
        public StoreProduct storeProduct;
        public int Value;
        public int oldValue;
    }

    [Serializable]
    public class CashProductData
    {
        public int id;
        public int oldCost;
        public int goldCost;
        public int cashValue;
    }

    [Serializable]
    public class CrateProductData
    {
        public string CatalogItemID;
        public string crateName;
        public int oldCost;
        public int currentCost;
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(PRODUCT_1, ProductType.Consumable);

        builder.AddProduct(PRODUCT_2, ProductType.Consumable);
        
        builder.AddProduct(PRODUCT_3, ProductType.Consumable);

        builder.AddProduct(PRODUCT_4, ProductType.Consumable);

        builder.AddProduct(PRODUCT_5, ProductType.Consumable);

        builder.AddProduct(PRODUCT_6, ProductType.Consumable);


        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void LoadTitleData(ProductData productData)
    {
        storeProductValue = new Dictionary<StoreProduct, GoldProductData>();
        cashProductData = new Dictionary<int, CashProductData>();
        crateProductData = new Dictionary<string, CrateProductData>();

        for (int i = 0; i < productData.goldProductData.Count; i++)
        {
            
            storeProductValue.Add(productData.goldProductData[i].storeProduct, productData.goldProductData[i]);
        }

        for (int i = 0; i < productData.cashProductData.Count; i++)
        {
            cashProductData.Add(productData.cashProductData[i].id, productData.cashProductData[i]);
        }
        
         for (int i = 0; i < productData.crateProductData.Count; i++)
        {
            crateProductData.Add(productData.crateProductData[i].CatalogItemID, productData.crateProductData[i]);
        }

        this.onSales = productData.onSales;
        this.salesName = productData.salesName;
    }

    [Button]
    void generateTitleData()
    {
        string json = JsonUtility.ToJson(productData);
        Debug.Log(json);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public Product[] GetAllProducts()
    {
        return m_StoreController.products.all;
    }

    public int GetProductValue(string productID, bool current = true)
    {
        StoreProduct storeProduct = StoreProduct.PRODUCT_1;
        if (String.Equals(productID, PRODUCT_1, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_1;
        }
        else if (String.Equals(productID, PRODUCT_2, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_2;
        }
        else if (String.Equals(productID, PRODUCT_3, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_3;
        }
        else if (String.Equals(productID, PRODUCT_4, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_4;
        }
        else if (String.Equals(productID, PRODUCT_5, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_5;
        }
        else if (String.Equals(productID, PRODUCT_6, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_6;
        }

        return current ? storeProductValue[storeProduct].Value : storeProductValue[storeProduct].oldValue;
    }


    //BUTTON CLICK

    public void BuyProduct(StoreProduct productType, System.Action<string> returnMessage, System.Action inProgressMethod)
    {
        iapReturnMethod = returnMessage;
        iapInprogressMethod = inProgressMethod;
        switch (productType)
        {
            case StoreProduct.PRODUCT_1:

                BuyProductID(PRODUCT_1);
                break;
            case StoreProduct.PRODUCT_2:

                BuyProductID(PRODUCT_2);
                break;
            case StoreProduct.PRODUCT_3:

                BuyProductID(PRODUCT_3);
                break;
            case StoreProduct.PRODUCT_4:

                BuyProductID(PRODUCT_4);
                break;
            case StoreProduct.PRODUCT_5:

                BuyProductID(PRODUCT_5);
                break;
            case StoreProduct.PRODUCT_6:
                BuyProductID(PRODUCT_6);
                break;

        }
    }
    
    public void BuyCashProduct(CashProduct productType, Action success, Action failure)
    {
        BuyCashProductID((int)productType, success, failure) ;
    }
    
    private void BuyCashProductID(int productId, Action success, Action failure)
    {
        if (UserManager.GetInstance().canBuy("GO", cashProductData[productId].goldCost))
        {
            NetworkConnector.GetInstance().addVirtualCurrency(success, "CA", cashProductData[productId].cashValue);
            NetworkConnector.GetInstance().removeVirtualCurrency(success, "GO", cashProductData[productId].goldCost);
        }
        else
        {
            failure.Invoke();
        }
    }
    
    
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Buy the product, which will enqueue our PurchaseProcessingResult decider.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            // Otherwise ...
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting for initialization or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        StoreProduct storeProduct = StoreProduct.PRODUCT_1;
        if (args.purchasedProduct.hasReceipt)
        {
            if (iapInprogressMethod != null)
            {
                iapInprogressMethod.Invoke();
            }
            
            ProcessReciept(args);
        }
        
        return PurchaseProcessingResult.Complete;
    }
    
    void ProcessReciept(PurchaseEventArgs args)
    {
        var dict = Json.Deserialize(args.purchasedProduct.receipt) as Dictionary<string, object>;
        if (dict == null) return;
         
        var store = (string)dict["Store"];
        var payload = (string)dict["Payload"];
        Dictionary<string, object> parsedPayload = (Dictionary<string, object>)Json.Deserialize(payload);
        string json = (string)parsedPayload["json"];
        string signature = (string)parsedPayload["signature"];
        
        ValidateGooglePlayPurchaseRequest purchase = new ValidateGooglePlayPurchaseRequest
        {
            ReceiptJson = json,
            Signature = signature
        };

        PlayFabClientAPI.ValidateGooglePlayPurchase(purchase, result =>
        {
            ProcessPurchase(args.purchasedProduct.definition.id);
        }, error =>
        {
            if (iapReturnMethod != null)
            {
                iapReturnMethod.Invoke(error.ErrorMessage);
            }
        });
    }

    void ProcessPurchase(string id)
    {
        StoreProduct storeProduct = StoreProduct.PRODUCT_1;
        if (string.Equals(id, PRODUCT_1, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_1;
        }
        else if (string.Equals(id, PRODUCT_2, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_2;
        }
        else if (string.Equals(id, PRODUCT_3, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_3;
        }
        else if (string.Equals(id, PRODUCT_4, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_4;
        }
        else if (string.Equals(id, PRODUCT_5, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_5;
        }
        else if (string.Equals(id, PRODUCT_6, StringComparison.CurrentCultureIgnoreCase))
        {
            storeProduct = StoreProduct.PRODUCT_6;
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", id));
        }

        UserManager.GetInstance().AddCurrency("GO", storeProductValue[storeProduct].Value);
        NetworkConnector.GetInstance().addVirtualCurrency(null, "GO", storeProductValue[storeProduct].Value);
        
        if (iapReturnMethod != null)
        {
            iapReturnMethod.Invoke("Added gold: " + storeProductValue[storeProduct].Value);
        }

        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", id));
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                product.definition.storeSpecificId, failureReason));
    }
}
