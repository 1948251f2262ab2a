/*
 * BuildMainMenu makes the canvas with its page manager and footer, then runs each page builder in
 * a fixed order. After the pages it builds the menu viewer and links it to the main page, and last
 * it builds the boxes. The page builders are partial methods whose bodies sit in the other Scenes
 * parts; they share the static footer and menuViewer fields.
 */
using TMPro;
using UnityEngine;

// The main menu: MainMenuPageManager with every page it names under one canvas, its boxes (message, dialog,
// purchase, fade) and the footer. Each page's builder adds the page's component and sets what the scene holds for it.
public static partial class Scenes
{
    /// <summary>
    /// Made before any page builder runs, since pages such as the battle page link to it.
    /// </summary>
    static GameObject footer;
    /// <summary>
    /// Set by BuildMenuViewers, so it has to run before the main page is linked to it.
    /// </summary>
    static CharacterMenuViewer menuViewer;

    static void BuildMainMenu(SceneKit kit)
    {
        GameObject canvas = kit.Root("Canvas");
        MainMenuPageManager pages = kit.Add<MainMenuPageManager>(canvas);
        footer = kit.Child(canvas, "Footer");
        kit.Child(footer, "Back");
        kit.Child(footer, "Currency");
        kit.Add<ChoiceSelector>(footer, "Tabs");
        BuildMainPage(kit, canvas);
        BuildSettingsPage(kit, canvas);
        BuildCharacterPage(kit, canvas);
        BuildWeaponPage(kit, canvas);
        BuildBattlePage(kit, canvas);
        BuildSocialPage(kit, canvas);
        BuildStorePage(kit, canvas);
        BuildLootPage(kit, canvas);
        BuildMenuViewers(kit);
        // Passing true finds the main page even while its root is still inactive.
        canvas.GetComponentInChildren<MainPage>(true).characterMenuViewer = menuViewer;
        BuildBoxes(kit, pages);
    }

    // The boxes every PageManager holds; they start closed.
    static void BuildBoxes(SceneKit kit, PageManager pages)
    {
        GameObject box = pages.messageBoxGO = kit.Child(pages.gameObject, "MessageBox");
        pages.messageText = kit.Add<TextMeshProUGUI>(box, "messageText");
        pages.messageBusyGO = kit.Child(box, "Busy");
        pages.messageCloseButtonGO = kit.Child(box, "CloseButton");
        pages.messageErrorGO = kit.Child(box, "Error");
        pages.dialogBoxGO = kit.Child(pages.gameObject, "DialogBox");
        pages.dialogText = kit.Add<TextMeshProUGUI>(pages.dialogBoxGO, "dialogText");
        box = pages.purchaseBoxGO = kit.Child(pages.gameObject, "PurchaseBox");
        pages.purchaseTitleText = kit.Add<TextMeshProUGUI>(box, "purchaseTitleText");
        pages.purchaseCostGO = kit.Child(box, "Cost");
        pages.purchaseCostText = kit.Add<TextMeshProUGUI>(pages.purchaseCostGO, "purchaseCostText");
        pages.goldIconGO = kit.Child(pages.purchaseCostGO, "Gold");
        pages.cashIconGO = kit.Child(pages.purchaseCostGO, "Cash");
        pages.screenFadeComponent = kit.Add<ScreenFadeComponent>(pages.gameObject, "Fade");
        // Closed last, after all their children exist.
        pages.messageBoxGO.SetActive(false);
        pages.dialogBoxGO.SetActive(false);
        pages.purchaseBoxGO.SetActive(false);
    }

    /// <summary>
    /// Under C#'s partial-method rules, a builder that has no body in any part turns its call into
    /// a no-op.
    /// </summary>
    static partial void BuildMainPage(SceneKit kit, GameObject canvas);
    static partial void BuildSettingsPage(SceneKit kit, GameObject canvas);
    static partial void BuildCharacterPage(SceneKit kit, GameObject canvas);
    static partial void BuildWeaponPage(SceneKit kit, GameObject canvas);
    static partial void BuildBattlePage(SceneKit kit, GameObject canvas);
    static partial void BuildSocialPage(SceneKit kit, GameObject canvas);
    static partial void BuildStorePage(SceneKit kit, GameObject canvas);
    static partial void BuildLootPage(SceneKit kit, GameObject canvas);
    static partial void BuildMenuViewers(SceneKit kit);
}
