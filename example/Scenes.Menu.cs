/*
 * Builds the main menu's pages as children of the canvas. AddPage names each page's object after
 * its MainMenuPageManager key and sets pageName to that same string. Asset makes named, empty
 * asset objects that serve as icons and clips. BuildCustomizer makes one draggable control per
 * RigElement and records its starting position as the default.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The main menu's own pages: the main page (header, user panel, match crates and their dialog), settings with
// the control layout, the social page and the loot page with its cards and crate.
public static partial class Scenes
{
    /// <summary>
    /// The page's GameObject name and its pageName are both the given string.
    /// </summary>
    static T AddPage<T>(SceneKit kit, GameObject canvas, string pageName) where T : Page
    {
        T page = kit.Add<T>(canvas, pageName);
        page.pageName = pageName;
        return page;
    }

    static T Asset<T>(string name) where T : UnityEngine.Object
    {
        // Activator.CreateInstance with nonPublic true calls the parameterless constructor even if
        // it isn't public. Nothing is loaded, and the name is the only data set.
        T asset = (T)Activator.CreateInstance(typeof(T), true);
        asset.name = name;
        return asset;
    }

    static partial void BuildMainPage(SceneKit kit, GameObject canvas)
    {
        MainPage page = AddPage<MainPage>(kit, canvas, MainMenuPageManager.MainMenuPage);
        GameObject go = page.gameObject;
        page.userpanelGo = kit.Add<EMOpenCloseMotion>(go, "UserPanel").gameObject;
        page.userDisplayParent = kit.Add<EMOpenCloseMotion>(go, "UserDisplay").gameObject;
        page.userDisplay = kit.Add<UserDisplay>(page.userDisplayParent, "Details");
        page.staticsticList = kit.Add<StaticsticListComponent>(page.userDisplayParent, "Leaderboard");
        page.cratePanelGO = kit.Child(go, "Crates");
        page.lootBoxHolder = page.cratePanelGO.transform;
        // Four widgets, Crate0 to Crate3, under Crates, which is also lootBoxHolder.
        for (int i = 0; i < 4; i++)
        {
            kit.Add<CrateWidget>(page.cratePanelGO, "Crate" + i);
        }
        page.lootBoxIcons = new List<Sprite> { Asset<Sprite>("BasicCrate"), Asset<Sprite>("WinnerCrate") };
        page.crateDialogBox = kit.Add<CrateDialogBox>(go, "CrateDialog");
        // The dialog's parentGO is its own object.
        page.crateDialogBox.parentGO = page.crateDialogBox.gameObject;
    }

    static partial void BuildSocialPage(SceneKit kit, GameObject canvas)
    {
        AddPage<Page>(kit, canvas, MainMenuPageManager.Social_Page);
    }

    static partial void BuildSettingsPage(SceneKit kit, GameObject canvas)
    {
        SettingsPage page = AddPage<SettingsPage>(kit, canvas, MainMenuPageManager.SettingsPage);
        GameObject account = kit.Child(page.gameObject, "Account");
        GameObject info = kit.Child(account, "AccountInfo");
        // The order is fixed: LinkAccount at index 0, AccountInfo at index 1.
        page.accountPanels = new List<GameObject> { kit.Child(account, "LinkAccount"), info };
        page.playfabAccountText = kit.Add<TextMeshProUGUI>(info, "playfabAccountText");
        page.usernameText = kit.Add<TextMeshProUGUI>(info, "usernameText");
        page.emailInputBox = kit.Add<InputField>(info, "emailInputBox");
        GameObject controls = kit.Child(page.gameObject, "Controls");
        BuildCustomizer(kit, controls);
        // Index 0 is the account panel and index 1 the controls.
        page.panels = new List<GameObject> { account, controls };
    }

    // The touch-control layout editor: one draggable control per rig element, the hand choice and the defaults.
    static GameButtonCustomizer BuildCustomizer(SceneKit kit, GameObject parent)
    {
        GameButtonCustomizer customizer = kit.Add<GameButtonCustomizer>(parent, "GameButtonCustomizer");
        GameObject go = customizer.gameObject;
        customizer.handGO = new List<GameObject> { kit.Child(go, "RightHand"), kit.Child(go, "LeftHand") };
        customizer.defaultUIPosition = new List<ControlRigController.RigElementData>();
        customizer.allUICustomizer = new List<UICustomizerComponent>();
        // Enum.GetValues yields the values in ascending order, so both lists built below follow
        // that order.
        foreach (ControlRigController.RigElement element in Enum.GetValues(typeof(ControlRigController.RigElement)))
        {
            GameObject control = kit.Child(go, element.ToString());
            // x = 100 * value - 450: value 0 gives -450 and value 3 gives -150, all at y -200.
            Vector2 position = new Vector2(100 * (int)element - 450, -200);
            control.AddComponent<RectTransform>().anchoredPosition = position;
            UICustomizerComponent ui = kit.Add<UICustomizerComponent>(control);
            ui.rigElement = element;
            customizer.allUICustomizer.Add(ui);
            // The default recorded is exactly the position just set, so restoring defaults returns
            // each control to where it was built.
            customizer.defaultUIPosition.Add(new ControlRigController.RigElementData { rigElement = element, X = position.x, Y = position.y });
        }
        return customizer;
    }

    static partial void BuildLootPage(SceneKit kit, GameObject canvas)
    {
        LootPage page = AddPage<LootPage>(kit, canvas, MainMenuPageManager.Loot_Page);
        page.footerObject = footer;
        // OpenLoot is index 0 and LootPanel index 1. The cards go under LootPanel.
        page.allPanels = new List<GameObject> { kit.Child(page.gameObject, "OpenLoot"), kit.Child(page.gameObject, "LootPanel") };
        page.lootHolder = kit.Child(page.allPanels[1], "Cards").transform;
        // Four cards, Card0 to Card3, each with a front (cash and character details) and a back.
        for (int i = 0; i < 4; i++)
        {
            GameObject card = kit.Child(page.lootHolder.gameObject, "Card" + i);
            kit.Add<Animator>(card, "Model");
            LootCardComponent loot = kit.Add<LootCardComponent>(card);
            loot.backGO = kit.Child(card, "Back");
            loot.frontGO = kit.Child(card, "Front");
            loot.cashGO = kit.Child(loot.frontGO, "Cash");
            loot.cashAmount = kit.Add<TextMeshProUGUI>(loot.cashGO, "cashAmount");
            GameObject character = loot.characterGO = kit.Child(loot.frontGO, "Character");
            loot.characterName = kit.Add<TextMeshProUGUI>(character, "characterName");
            loot.tagLabel = kit.Add<TextMeshProUGUI>(character, "tagLabel");
            loot.characterAmount = kit.Add<TextMeshProUGUI>(character, "characterAmount");
            loot.characterPointMinMax = kit.Add<TextMeshProUGUI>(character, "characterPointMinMax");
            loot.characterPointSlider = kit.Add<Slider>(character, "characterPointSlider");
            // The character-point slider runs up to 1000. Each card's flip takes 0.3 seconds.
            loot.characterPointSlider.maxValue = 1000;
            loot.flipTime = 0.3f;
        }
        Loot_Box_FX box = page.loot_Box_FX = kit.Add<Loot_Box_FX>(page.gameObject, "LootBox");
        box.boxGO = kit.Child(box.gameObject, "Box");
        // A single renderer on the box's Box child.
        page.lootObject = new List<MeshRenderer> { kit.Add<MeshRenderer>(box.boxGO) };
        page.lootMat = new List<Material> { null, null, null };
    }
}
