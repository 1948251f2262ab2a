using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Scene = RougeGameManager.GameScenes;

// Logins and looks shared by the character and weapon tests.
public abstract class LoadoutTest : GameTest
{
    protected static CharacterManager Characters => CharacterManager.GetInstance();
    /// <summary>
    /// The as-cast gives null when the host finds nothing of that type, which lets InMenu poll for
    /// MainPage until it appears.
    /// </summary>
    protected static T Get<T>() where T : class => Host.Find(typeof(T)) as T;
    protected static MainMenuPageManager Pages => (MainMenuPageManager)PageManager.GetInstance();
    /// <summary>
    /// Joins the iconName text of the IconButtons under the list in hierarchy order, giving for
    /// example "Bravo_1,Bravo_2" for the Bravo set's variations.
    /// </summary>
    protected static string Labels(Transform list) => string.Join(",", list.GetComponentsInChildren<IconButton>().Select(b => b.iconName.text));
    /// <summary>
    /// Custom data for a granted character item, with both values stored as strings: Points(1000)
    /// gives Unlocked "false" and CharacterPoint "1000".
    /// </summary>
    protected static Dictionary<string, string> Points(int points, bool unlocked = false) =>
        new Dictionary<string, string> { { "Unlocked", unlocked ? "true" : "false" }, { "CharacterPoint", points.ToString() } };

    // A start that logs in to an account made (and set up by server) on the server, or as a guest when user is null.
    protected string LogIn(string user, Action<string> server = null)
    {
        Start();
        // The server callback runs after Start but before any login input, so the items and
        // balances it sets are in place when the game reads the account. For a guest no account is
        // made and the callback gets null.
        string id = user == null ? null : PlayFabServer.CreateAccount(user, "secret1");
        server?.Invoke(id);
        Until(() => InScene(Scene.ConnectionScene));
        Engine.RunFrames(2);
        Do(user == null ? new[] { "click ConnectionSceneControl.PlayAsGuest" } : new[] { "type ConnectionSceneControl.loginUsernameField " + user,
            "type ConnectionSceneControl.loginPasswordField secret1", "click ConnectionSceneControl.ConnectWithUsername" });
        InMenu();
        // For a guest the id is read from the game's own connection once the main menu is reached.
        return id ?? NetworkConnector.PlayFabId;
    }

    // A new start that logs in with the remembered credentials.
    protected void LogInAgain()
    {
        Restart();
        Until(() => InScene(Scene.ConnectionScene));
        Engine.RunFrames(2);
        Do("click ConnectionSceneControl.Connect");
        InMenu();
    }

    /// <summary>
    /// Until's result is asserted, so a login that never reaches the main menu with its MainPage
    /// fails here rather than in later steps.
    /// </summary>
    static void InMenu() => Assert.True(Until(() => InScene(Scene.MainMenu) && Get<MainPage>() != null));
}

public class CharacterTests : LoadoutTest
{
    /// <summary>
    /// Instantiated prefabs carry the "(Clone)" suffix, so "Bravo_1(Clone)" means the Bravo_1 model
    /// is the one shown.
    /// </summary>
    static string MenuModel() => CharacterMenuViewer.GetInstance().characterHolder.GetChild(0).name;

    [Fact]
    public void J17_PreviewSelectAndKeepACharacter()
    {
        // Delta_1 is granted already unlocked with 0 points, while the selection stays Bravo_1, as
        // the next assertion shows.
        string id = LogIn("alice", id => PlayFabServer.GrantItem(id, "Delta_1", "CHARACTER", Points(0, true)));
        Assert.Equal("Bravo_1(Clone)", MenuModel());
        Do("click MainMenuPageManager.OpenPage CharacterPage");
        CharacterSelectionPage page = Get<CharacterSelectionPage>();
        CharacterSetList list = page.characterSetListComponent;
        Assert.Equal("Bravo_1", page.currentCharacterSet.ID);
        // The test reads the page's buttons by index. The first is expected active for the
        // selected character, the second for one owned but not selected, and the third for one
        // that can be bought. None is active for Bravo_2 here, which is locked at 0 points.
        Assert.True(page.buttons[0].activeSelf);
        Assert.Equal("Bravo_1,Bravo_2", Labels(list.variationParent));

        Do("click CharacterSetList.Click Bravo_2");
        Assert.Equal("1500", page.characterCost.text);
        Assert.Equal("Bravo_2(Clone)", page.characterHolder.GetChild(0).name);
        Assert.DoesNotContain(page.buttons, b => b.activeSelf);

        // A numeric argument picks a character set by index (1 is the Delta set), while a name
        // picks a variation within the shown set.
        Do("click CharacterSetList.Click 1");
        Assert.Equal("Delta_1", page.currentCharacterSet.ID);
        Assert.Equal("Delta_1,Delta_2", Labels(list.variationParent));
        Assert.True(page.buttons[1].activeSelf);
        // Selecting must reach both the Photon player's CustomProperties and the server's
        // SelectedCharacterID user data. The restart below then checks that the selection
        // survives.
        Do("click CharacterSelectionPage.Select", "wait 1");
        Assert.True(page.buttons[0].activeSelf);
        Assert.Equal("Delta_1", PhotonNetwork.player.CustomProperties[PropertiesKeys.CharacterID]);
        Assert.Equal("Delta_1", PlayFabServer.GetUserData(id, "SelectedCharacterID"));

        LogInAgain();
        Assert.True(Characters.isSelected("Delta_1"));
        Assert.Equal("Delta_1(Clone)", MenuModel());
    }

    [Fact]
    public void J17_AnEmptyVariationIDShowsTheSetsFirstVariation()
    {
        LogIn("alice");
        Do("click MainMenuPageManager.OpenPage CharacterPage", "click CharacterSetList.Click Bravo_2");
        CharacterSelectionPage page = Get<CharacterSelectionPage>();
        // An empty variation ID is expected to fall back to the set's first variation, undoing the
        // earlier click on Bravo_2.
        page.SelectCharacter("");
        Do("wait 0.5");
        Assert.Equal("Bravo_1", page.currentCharacterSet.ID);
        Assert.Equal("Bravo_1(Clone)", page.characterHolder.GetChild(0).name);
        Assert.True(page.buttons[0].activeSelf);
    }

    [Fact]
    public void J18_BuyACharacterFromAThousandPointsWithEnoughCash()
    {
        string id = LogIn("alice", id =>
        {
            // Bravo_2 and Delta_1 get exactly 1000 points and Delta_2 one fewer. The 2000 cash
            // covers Bravo_2's 1500 price once.
            PlayFabServer.GrantItem(id, "Bravo_2", "CHARACTER", Points(1000));
            PlayFabServer.GrantItem(id, "Delta_1", "CHARACTER", Points(1000));
            PlayFabServer.GrantItem(id, "Delta_2", "CHARACTER", Points(999));
            PlayFabServer.SetBalance(id, "CA", 2000);
        });
        Do("click MainMenuPageManager.OpenPage CharacterPage", "click CharacterSetList.Click 1", "click CharacterSetList.Click Delta_2");
        CharacterSelectionPage page = Get<CharacterSelectionPage>();
        Assert.DoesNotContain(page.buttons, b => b.activeSelf);
        int error = -1;
        // error starts at -1, so the check below also proves the failure callback ran. Delta_2's
        // 999 points are refused with InsufficientLevel.
        Assert.False(Characters.UnlockCharacter(new CharacterIndexer { characterID = "Delta_2" }, null, (e, p) => error = e));
        Assert.Equal((int)PurchaseObject.ErrorType.InsufficientLevel, error);

        Do("click CharacterSetList.Click 0", "click CharacterSetList.Click Bravo_2");
        Assert.True(page.buttons[2].activeSelf);
        Do("click CharacterSelectionPage.TryBuy");
        Assert.Equal("Buy Bravo_2", Pages.purchaseTitleText.text);
        Assert.Equal("1500", Pages.purchaseCostText.text);
        Do("click PageManager.PurchaseConfirm", "wait 1");
        Assert.True(page.buttons[1].activeSelf);
        // 2000 - 1500 = 500 is left on the server, and the item's Unlocked flag is now the string
        // "true".
        Assert.Equal(500, PlayFabServer.GetBalance(id, "CA"));
        Assert.Equal("true", PlayFabServer.GetInventory(id).Single(i => i.ItemId == "Bravo_2").CustomData["Unlocked"]);
        Do("click CharacterSelectionPage.Select");
        Assert.True(Characters.isSelected("Bravo_2"));

        // The Delta set opens on Delta_1, which has enough points but costs more than the 500
        // left. Confirming therefore opens the in-app purchase page instead of buying.
        Do("click CharacterSetList.Click 1", "click CharacterSelectionPage.TryBuy");
        Assert.StartsWith("Not enough cash", Pages.purchaseTitleText.text);
        Do("click PageManager.PurchaseConfirm", "wait 1");
        Assert.True(Get<IAPPage>().panels[1].activeSelf);
    }
}
