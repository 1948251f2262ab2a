/*
 * Tests the weapon loadout screens and the saving of user data. It covers choosing a weapon for
 * each slot, previewing, selecting and buying parts, delayed and immediate saves, and guest
 * limits. Each test logs in through LogIn, drives the pages with Do, and checks page fields, the
 * weapon model in the scene and the data on the fake PlayFab server. Several tests log in again to
 * show that a choice was kept.
 */
using System.Text.RegularExpressions;
using StandIn;
using UnityEngine;
using Xunit;
using SaveType = RougeGameManager.SaveType;

public class WeaponTests : LoadoutTest
{
    static WeaponManager Weapons => WeaponManager.GetInstance();
    static WeaponSelectionPage Page => Get<WeaponSelectionPage>();
    static WeaponPartOptionComponent Options => Get<WeaponPartOptionComponent>();
    /// <summary>
    /// The point on the shown weapon model where muzzle parts attach; a previewed or selected part
    /// appears as its child.
    /// </summary>
    static Transform Muzzle => Page.weaponHolder.GetComponentInChildren<WeaponObject>().partLocation[WeaponPartType.Muzzle];

    /// <summary>
    /// Stores compressed part data in which ACR owns the Compensator and Suppressor for part type
    /// 1, with none selected.
    /// </summary>
    static void OwnMuzzles(string id) => PlayFabServer.SetUserData(id, "UserWeaponPartData", StringCompression.CompressString(
        "{\"pPartData\":[{\"id\":\"ACR\",\"wep_PCSD\":[{\"partType\":1,\"selectedPart\":\"None\",\"unlockedParts\":[\"Compensator\",\"Suppressor\"]}]}]}"));

    [Fact]
    public void J19_ChooseEachSlotsWeaponAndSeeItsStats()
    {
        string id = LogIn("alice");
        Do("click MainPage.OpenWeaponPage 0");
        // Slot 0 lists ACR and Saiga and shows ACR first; slot 1 lists only Makarych.
        Assert.Equal("ACR,Saiga", Labels(Page.weaponButtonParent));
        Assert.Equal("ACR", Page.weaponNameText.text);
        Assert.Equal("37", Page.damageStat.valueText.text);
        Do("click WeaponSelectionPage.Click 1");
        Assert.Equal("Saiga", Page.weaponNameText.text);
        Assert.Equal("87", Page.damageStat.valueText.text);
        Do("click WeaponSelectionPage.Select", "wait 1");
        Assert.True(Page.buttons[0].activeSelf);
        // Selecting writes the weapon to the Photon player's custom properties and to the server,
        // and it is shown again after a new login.
        Assert.Equal("Saiga", PhotonNetwork.player.CustomProperties[PropertiesKeys.PrimaryWeapon]);
        Assert.Equal("Saiga", PlayFabServer.GetUserData(id, "SelectedPrimaryWeaponID"));

        Do("click MainMenuPageManager.OpenPage MainMenuPage", "click MainPage.OpenWeaponPage 1");
        Assert.Equal("Makarych", Labels(Page.weaponButtonParent));
        LogInAgain();
        Do("click MainPage.OpenWeaponPage 0");
        Assert.Equal("Saiga", Page.weaponNameText.text);
    }

    [Fact]
    public void J20_PreviewAndSelectOnePartPerTypeKeptAcrossLogins()
    {
        string id = LogIn("alice", OwnMuzzles);
        Do("click MainPage.OpenWeaponPage 0", "click WeaponPartListComponent.ShowParts 1");
        // The list starts with None, followed by the unlocked parts.
        Assert.Equal("None,Compensator,Suppressor", Labels(Options.parent));
        // Clicking a part only previews it on the model, and closing the list removes the preview.
        Do("click WeaponPartOptionComponent.Click 1");
        Assert.Equal("Compensator(Clone)", Muzzle.GetChild(0).name);
        Assert.True(Options.buttons[1].activeSelf);
        Do("click WeaponPartOptionComponent.Close");
        Assert.Equal(0, Muzzle.childCount);

        Do("click WeaponPartListComponent.ShowParts 1", "click WeaponPartOptionComponent.Click 1", "click WeaponPartOptionComponent.SelectPart");
        // Selecting the Compensator raises ACR's damage from 37 to 45. Selecting the Suppressor
        // then replaces it, since a type holds one selected part, and damage returns to 37.
        Assert.Equal("45", Page.damageStat.valueText.text);
        Do("click WeaponPartOptionComponent.Click 2", "click WeaponPartOptionComponent.SelectPart", "wait 1");
        Assert.True(Options.buttons[0].activeSelf);
        Assert.Equal("37", Page.damageStat.valueText.text);
        Assert.False(Weapons.isPartSelected("ACR", WeaponPartType.Muzzle, "Compensator"));
        // The stored part data is compressed, so it is decompressed before the check.
        Assert.Contains("\"selectedPart\":\"Suppressor\"", StringCompression.DecompressString(PlayFabServer.GetUserData(id, "UserWeaponPartData")));

        LogInAgain();
        Do("click MainPage.OpenWeaponPage 0");
        Assert.True(Weapons.isPartSelected("ACR", WeaponPartType.Muzzle, "Suppressor"));
        Assert.Equal("Suppressor(Clone)", Muzzle.GetChild(0).name);
    }

    [Fact]
    public void J21_BuyPartsWithCashAtTheWeaponsLevelOrWithGold()
    {
        string id = LogIn("alice");
        Do("click MainPage.OpenWeaponPage 0", "click WeaponPartListComponent.ShowParts 1", "click WeaponPartOptionComponent.Click 1");
        Assert.True(Options.buttons[2].activeSelf);
        Assert.Equal("300", Options.partCostText.text);
        Do("click WeaponPartOptionComponent.BuyPart_WithCash", "click PageManager.PurchaseConfirm", "wait 1");
        Assert.True(Options.buttons[1].activeSelf);
        // The 300 cash price is taken from the starting 1000, leaving 700.
        Assert.Equal(700, PlayFabServer.GetBalance(id, "CA"));

        Do("click WeaponPartOptionComponent.Click 2");
        Assert.True(Options.buttons[3].activeSelf);
        Assert.Equal("25", Options.partGoldCostText.text);
        Assert.Equal("2", Options.partLevelText.text);
        Do("click WeaponPartOptionComponent.BuyPart_WithCash");
        // The Suppressor needs level 2, so a cash buy is refused, and a direct UnlockPart call
        // returns false and reports InsufficientLevel through its callback.
        Assert.Equal("Cannot unlock Suppressor", Pages.messageText.text);
        int error = -1;
        Assert.False(Weapons.UnlockPart("ACR", WeaponPartType.Muzzle, "Suppressor", "CA", null, (e, p) => error = e));
        Assert.Equal((int)PurchaseObject.ErrorType.InsufficientLevel, error);
        Do("click PageManager.CloseMessageBox", "click WeaponPartOptionComponent.BuyPart_WithGold");
        Assert.Equal("25", Pages.purchaseCostText.text);
        Do("click PageManager.PurchaseConfirm", "wait 1");
        Assert.True(Options.buttons[1].activeSelf);
        // Buying with gold ignores the level: 25 of the 50 gold is spent, leaving 25.
        Assert.Equal(25, PlayFabServer.GetBalance(id, "GO"));
        Assert.Contains("Suppressor", StringCompression.DecompressString(PlayFabServer.GetUserData(id, "UserWeaponPartData")));

        // This part of type 2 costs more than the 25 gold left, so confirming opens the gold tab
        // of the store.
        Do("click WeaponPartListComponent.ShowParts 2", "click WeaponPartOptionComponent.Click 2", "click WeaponPartOptionComponent.BuyPart_WithGold");
        Assert.StartsWith("Not enough Gold", Pages.purchaseTitleText.text);
        Do("click PageManager.PurchaseConfirm", "wait 1");
        Assert.True(Get<IAPPage>().panels[2].activeSelf);
    }

    [Fact]
    public void J38_SavesAfterAShortDelayInOneCallOrAtOnce()
    {
        string id = LogIn("alice");
        NetworkConnector connector = NetworkConnector.GetInstance();
        // Two Normal saves made close together go out as one request. Nothing is stored at 0.4 s,
        // both are stored by 0.7 s, and the log shows a single success line.
        connector.SaveUserData(UserDataType.Stats, SaveType.Normal);
        connector.SaveUserData(UserDataType.Character, SaveType.Normal);
        Engine.Run(0.4f);
        Assert.Null(PlayFabServer.GetUserData(id, "UserStatData"));
        Engine.Run(0.3f);
        Assert.Equal(UserManager.GetInstance().GetPlayerStatData(), PlayFabServer.GetUserData(id, "UserStatData"));
        Assert.Equal("Bravo_1", PlayFabServer.GetUserData(id, "SelectedCharacterID"));
        Assert.Single(Regex.Matches(Output, "Successfully updated user data"));

        // Immediate saves arrive within two frames, while the Normal secondary-weapon save arrives
        // later.
        connector.SaveUserData(new[] { UserDataType.primaryWeapon, UserDataType.WeaponParts }, SaveType.Immediate);
        connector.SaveUserData(UserDataType.SecondaryWeapon, SaveType.Normal);
        Engine.RunFrames(2);
        Assert.Equal("ACR", PlayFabServer.GetUserData(id, "SelectedPrimaryWeaponID"));
        Engine.Run(1f);
        Assert.Equal("Makarych", PlayFabServer.GetUserData(id, "SelectedSecondaryWeaponID"));

        bool saved = false;
        // The optional callback must run once the save completes.
        connector.SaveUserData(new[] { UserDataType.Stats }, SaveType.Normal, () => saved = true);
        Assert.True(Until(() => saved, 2f));
    }

    [Fact]
    public void GuestsCanLookButNotChooseBuyOrSave()
    {
        // Items and cash are granted on the server after the first guest login, and the second
        // login reads them, as the unlocked Delta_1 shows.
        string id = LogIn(null);
        PlayFabServer.GrantItem(id, "Delta_1", "CHARACTER", Points(0, true));
        PlayFabServer.GrantItem(id, "Bravo_2", "CHARACTER", Points(1000));
        PlayFabServer.SetBalance(id, "CA", 2000);
        LogIn(null);
        Assert.True(Characters.GetCharacterSet("Delta_1").unlocked);
        Do("click MainPage.OpenWeaponPage 0", "click WeaponSelectionPage.Click 1");
        // Guests can browse, but they get no action buttons, and none of the clicks below changes
        // the primary weapon from ACR.
        Assert.False(Page.buttons[1].activeSelf);
        Do("click WeaponSelectionPage.Select", "click WeaponPartListComponent.ShowParts 1", "click WeaponPartOptionComponent.Click 1",
            "click WeaponPartOptionComponent.BuyPart_WithCash", "click PageManager.PurchaseConfirm", "click WeaponPartOptionComponent.SelectPart");
        Assert.Equal("ACR", Weapons.GetSelectedWeapon(true).weaponID);

        Do("click MainMenuPageManager.OpenPage CharacterPage", "click CharacterSetList.Click 1");
        CharacterSelectionPage page = Get<CharacterSelectionPage>();
        // The character page hides its buttons too, and Bravo_1 stays selected while Bravo_2 stays
        // locked.
        Assert.DoesNotContain(page.buttons, b => b.activeSelf);
        Do("click CharacterSelectionPage.Select", "click CharacterSetList.Click 0", "click CharacterSetList.Click Bravo_2");
        Assert.DoesNotContain(page.buttons, b => b.activeSelf);
        Do("click CharacterSelectionPage.TryBuy", "click PageManager.PurchaseConfirm", "wait 1");
        Assert.True(Characters.isSelected("Bravo_1"));
        Assert.False(Characters.GetCharacterSet("Bravo_2").unlocked);
        // Even an immediate save stores nothing for a guest: the cash stays 2000 and the account
        // holds no data.
        RougeGameManager.GetInstance().Save(UserDataType.primaryWeapon, SaveType.Immediate);
        Do("wait 1");
        Assert.Equal(2000, PlayFabServer.GetBalance(id, "CA"));
        Assert.Empty(PlayFabServer.GetAccountById(id).Data);
    }
}
