using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The page router of a scene (MainMenuPageManager in the menu, InGamePageManager in a match). On
/// waking it registers every Page under it by pageName and initializes each one once; OpenPage
/// closes the current page and opens the named one. It also holds the scene's shared boxes: the
/// message box (busy, or dismissed by the player), the yes/no dialog, the purchase box, and the
/// screen fade.
/// </summary>
public class PageManager : Singleton<PageManager>
{
    [Header("Message box")]
    public GameObject messageBoxGO;
    public TextMeshProUGUI messageText;
    /// <summary>Shown while the box is busy (nothing to press).</summary>
    public GameObject messageBusyGO;
    /// <summary>The button that dismisses a box that is not busy (calls CloseMessageBox).</summary>
    public GameObject messageCloseButtonGO;
    /// <summary>Marks an error or refusal.</summary>
    public GameObject messageErrorGO;

    [Header("Dialog box")]
    public GameObject dialogBoxGO;
    public TextMeshProUGUI dialogText;

    [Header("Purchase box")]
    public GameObject purchaseBoxGO;
    public TextMeshProUGUI purchaseTitleText;
    /// <summary>Holds the cost; hidden when the box only offers the store.</summary>
    public GameObject purchaseCostGO;
    public TextMeshProUGUI purchaseCostText;
    public GameObject goldIconGO;
    public GameObject cashIconGO;

    [Header("Fade")]
    public ScreenFadeComponent screenFadeComponent;

    protected Dictionary<string, Page> allPages;
    protected Page currentPage;

    private Action dialogYes;
    private Action dialogNo;
    private Action purchaseConfirm;
    private Action purchaseCancel;

    protected override void SingletonAwake()
    {
        allPages = new Dictionary<string, Page>();

        Page[] pages = GetComponentsInChildren<Page>(true);
        for (int i = 0; i < pages.Length; i++)
        {
            allPages.Add(pages[i].pageName, pages[i]);
        }

        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].Initialize();
        }
    }

    #region Pages
    /// <summary>
    /// Closes the current page and opens the named one at index. Opening the page that is already
    /// open does nothing unless force is set, which closes and reopens it.
    /// </summary>
    public void OpenPage(string name, int index = 0, bool force = false)
    {
        if (!allPages.ContainsKey(name))
        {
            Debug.LogError("Page not found: " + name);
            return;
        }

        Page nextPage = allPages[name];
        if (nextPage == currentPage && !force)
        {
            return;
        }

        if (currentPage != null)
        {
            currentPage.close();
        }

        currentPage = nextPage;
        currentPage.Open(index);
    }
    #endregion

    #region Message box
    /// <summary>
    /// Shows message in the message box, replacing what it showed. A busy box waits for the code
    /// to close it; any other box has its close button for the player. isError marks errors and
    /// refusals.
    /// </summary>
    public void OpenMessageBox(string message, bool busy = false, bool isError = false)
    {
        messageBoxGO.SetActive(true);
        messageText.text = message;
        messageBusyGO.SetActive(busy);
        messageCloseButtonGO.SetActive(!busy);
        messageErrorGO.SetActive(isError);
    }

    public void CloseMessageBox()
    {
        messageBoxGO.SetActive(false);
    }
    #endregion

    #region Dialog box
    /// <summary>
    /// Asks a yes/no question; the player's answer (DialogYes / DialogNo) closes the dialog and
    /// runs onYes or onNo.
    /// </summary>
    public void OpenDialogBox(string message, Action onYes, Action onNo = null)
    {
        dialogYes = onYes;
        dialogNo = onNo;
        dialogText.text = message;
        dialogBoxGO.SetActive(true);
    }

    public void DialogYes()
    {
        Action action = dialogYes;
        CloseDialogBox();
        if (action != null)
        {
            action();
        }
    }

    public void DialogNo()
    {
        Action action = dialogNo;
        CloseDialogBox();
        if (action != null)
        {
            action();
        }
    }

    public void CloseDialogBox()
    {
        dialogYes = null;
        dialogNo = null;
        dialogBoxGO.SetActive(false);
    }
    #endregion

    #region Purchase box
    /// <summary>
    /// Asks to confirm a purchase of cost in currency ("GO" gold, "CA" cash). With storePrompt the
    /// box only offers the store and shows no cost. PurchaseConfirm / PurchaseCancel close the box
    /// and run onConfirm or onCancel.
    /// </summary>
    public void OpenPurchaseBox(string title, int cost, Action onConfirm, Action onCancel, bool storePrompt, string currency)
    {
        purchaseConfirm = onConfirm;
        purchaseCancel = onCancel;

        purchaseTitleText.text = title;
        purchaseCostGO.SetActive(!storePrompt);
        purchaseCostText.text = cost.ToString();
        goldIconGO.SetActive(currency == VirtualCurrency.Gold);
        cashIconGO.SetActive(currency == VirtualCurrency.Cash);

        purchaseBoxGO.SetActive(true);
    }

    public void PurchaseConfirm()
    {
        Action action = purchaseConfirm;
        ClosePurchaseBox();
        if (action != null)
        {
            action();
        }
    }

    public void PurchaseCancel()
    {
        Action action = purchaseCancel;
        ClosePurchaseBox();
        if (action != null)
        {
            action();
        }
    }

    public void ClosePurchaseBox()
    {
        purchaseConfirm = null;
        purchaseCancel = null;
        purchaseBoxGO.SetActive(false);
    }
    #endregion

    public void Fade(ScreenFadeComponent.FadeType type, float time)
    {
        screenFadeComponent.Fade(type, time);
    }
}
