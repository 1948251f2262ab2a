/*
 * Drives the main menu end to end through a scripted game host. Each test starts the game and logs
 * in, either as a fresh server account or as a guest. It then sends click, type, drag and wait
 * commands through Do and checks both the visible UI fields and what the fake PlayFab server
 * stores. LoginWith and Guest are the two ways in, and LoginWith lets a test seed server data for
 * the new account before the game loads it.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Scene = RougeGameManager.GameScenes;

public class MenuTests : GameTest
{
    /// <summary>
    /// Gives null when the host finds no live object of that type, which is how tests check that a
    /// panel has closed.
    /// </summary>
    static T Get<T>() where T : class => Host.Find(typeof(T)) as T;
    static UserManager User => UserManager.GetInstance();

    // A new start logged in as an account made on the server, after server(id) has set it up.
    string LoginWith(string user, Action<string> server = null)
    {
        Start();
        string id = PlayFabServer.CreateAccount(user, "secret1", null, user + "@old.example");
        // Runs after the account exists but before the connection scene logs in, so any balance,
        // statistic or data it sets is what the game loads.
        server?.Invoke(id);
        Until(() => InScene(Scene.ConnectionScene));
        // Two frames pass before the first command is sent to the connection scene.
        Engine.RunFrames(2);
        Do("click ConnectionSceneControl.ShowPanel 1", "type ConnectionSceneControl.loginUsernameField " + user,
            "type ConnectionSceneControl.loginPasswordField secret1", "click ConnectionSceneControl.ConnectWithUsername");
        // Login counts as done only once the main menu scene is loaded and a MainPage exists.
        Assert.True(Until(() => InScene(Scene.MainMenu) && Get<MainPage>() != null));
        return id;
    }

    void Guest()
    {
        Start();
        Until(() => InScene(Scene.ConnectionScene));
        Engine.RunFrames(2);
        Do("click ConnectionSceneControl.PlayAsGuest");
        Assert.True(Until(() => Get<MainPage>() != null));
    }

    /// <summary>
    /// Builds the stored crate JSON: Crates("BASIC", "WINNER") gives {"crates":["BASIC","WINNER"]},
    /// and Crates() gives {"crates":[]}.
    /// </summary>
    static string Crates(params string[] crates) => "{\"crates\":[" + string.Join(",", crates.Select(c => "\"" + c + "\"")) + "]}";

    [Fact]
    public void LogoutClearsTheUserAndANewLoginWorks()
    {
        LoginWith("walt", id => PlayFabServer.SetBalance(id, "GO", 77));
        Do("click MainMenuPageManager.OpenPage SettingsPage", "click SettingsPage.Logout");
        Assert.Equal("Are you sure you want to logout?", PageManager.GetInstance().dialogText.text);
        Do("click PageManager.DialogYes");
        Assert.True(Until(() => InScene(Scene.ConnectionScene)));
        // The 77 gold set for walt must be gone as soon as the connection scene is back.
        Assert.Equal(0, (int)User.Gold);
        Engine.RunFrames(2);
        Do("click ConnectionSceneControl.PlayAsGuest");
        Assert.True(Until(() => Get<MainPage>() != null));
        // The guest gets a generated player_ name and shows 50 gold, not the 77 of the account
        // that logged out.
        Assert.Contains("usernameText: player_", Do("show MainPage"));
        Assert.Equal("50", Get<MainPage>().goldAmountText.text);
    }

    [Fact]
    public void EveryPageOpensByItsName()
    {
        LoginWith("walt");
        Page previous = Get<MainPage>();
        // Each Pages value in turn must become active, and the page open before it must be hidden
        // unless the same page was opened twice.
        foreach (MainMenuPageManager.Pages name in Enum.GetValues(typeof(MainMenuPageManager.Pages)))
        {
            Do("click MainMenuPageManager.OpenPage " + name, "wait 0.5");
            Page page = ((MainMenuPageManager)PageManager.GetInstance()).GetPage(name);
            Assert.True(page.isActive && page.gameObject.activeInHierarchy, name.ToString());
            Assert.True(page == previous || !previous.gameObject.activeInHierarchy, name.ToString());
            previous = page;
        }
    }

    [Fact]
    public void MainPageHeaderShowsTheAccountAndFollowsItsCurrency()
    {
        // With 1500 XP the header is expected to show level 2 and an XP slider a quarter full.
        LoginWith("walt", id =>
        {
            PlayFabServer.SetStatistic(id, "XP", 1500);
            PlayFabServer.SetBalance(id, "GO", 33);
            PlayFabServer.SetBalance(id, "CA", 444);
        });
        string shown = Do("show MainPage");
        Assert.Contains("usernameText = walt", shown);
        Assert.Contains("userLevelText = 2", shown);
        Assert.Contains("goldAmountText = 33", shown);
        Assert.Contains("cashAmountText = 444", shown);
        Assert.Equal(0.25f, Get<MainPage>().userXPSlider.fillAmount, 3);
        // Adding 5 gold locally refreshes the header at once, so 33 + 5 shows as 38.
        User.AddCurrency("GO", 5);
        Assert.Equal("38", Get<MainPage>().goldAmountText.text);
    }

    [Fact]
    public void UserPanelShowsStatsAndTheLeaderboard()
    {
        LoginWith("walt", id =>
        {
            PlayFabServer.SetStatistic(id, "XP", 1500);
            PlayFabServer.SetStatistic(id, "KILLS", 7);
            PlayFabServer.SetStatistic(id, "DEATH", 3);
            // A second account with 5000 XP must rank above walt, so the leaderboard is ordered by
            // XP, highest first.
            PlayFabServer.SetStatistic(PlayFabServer.CreateAccount("bob", "secret1"), "XP", 5000);
        });
        Do("click MainPage.OpenUserDisplay 1");
        UserDisplay user = Get<UserDisplay>();
        Assert.Equal(new[] { "walt", "2", "1500", "7", "3" }, new[] { user.usernameText, user.levelText, user.xpText, user.killText, user.deathText }.Select(t => t.text));
        // Carriage returns are stripped so the check holds for either kind of line ending.
        Assert.Equal("1. bob  5000 XP\n2. walt  1500 XP\n", Get<StaticsticListComponent>().leaderBoardText.text.Replace("\r", ""));
        Do("click MainPage.OpenUserDisplay 0");
        Assert.Null(Get<UserDisplay>());
    }

    [Fact]
    public void MatchCrateForGoldDealsCardsThatAwardWhatTheyShow()
    {
        string id = LoginWith("walt", i => PlayFabServer.SetReadOnlyData(i, "MatchCrate", Crates("BASIC", "WINNER")));
        // Option 1 pays in gold, and the server balance is expected to drop to 40.
        Do("click CrateWidget.OpenCrate", "click CrateDialogBox.UnlockCrate 1", "wait 2");
        Assert.Equal(40, PlayFabServer.GetBalance(id, "GO"));
        // Only the opened first crate leaves the server list, and the local list keeps four slots,
        // padded with empty strings.
        Assert.Equal(Crates("WINNER"), PlayFabServer.GetReadOnlyData(id, "MatchCrate").Replace(" ", ""));
        Assert.Equal(new[] { "WINNER", "", "", "" }, User.matchCrates);
        Assert.NotNull(Get<LootPage>());
        LootCardComponent[] cards = UnityEngine.Object.FindObjectsOfType<LootCardComponent>();
        Assert.Equal(4, cards.Length);
        int cash = User.Cash;
        Do("click LootCardComponent#1.Flip", "click LootCardComponent#2.Flip", "click LootCardComponent#3.Flip", "click LootCardComponent#4.Flip", "wait 1");
        // Only cards that show cash count; Substring(1) drops the first character of each label
        // before parsing, and the total must match the cash gained both locally and on the server.
        int shown = cards.Where(c => c.cashGO.activeInHierarchy).Sum(c => int.Parse(c.cashAmount.text.Substring(1)));
        Assert.Equal(cash + shown, (int)User.Cash);
        Assert.Equal(PlayFabServer.GetBalance(id, "CA"), (int)User.Cash);
        Do("wait 2");
        Assert.NotNull(Get<MainPage>());
        Assert.Equal("40", Get<MainPage>().goldAmountText.text);
        // Output is the captured log, and no line in it may report an error.
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void MatchCrateByAdOrGoldRefusals()
    {
        string id = LoginWith("walt", i =>
        {
            PlayFabServer.SetReadOnlyData(i, "MatchCrate", Crates("BASIC"));
            PlayFabServer.SetBalance(i, "GO", 5);
            // With 5 gold a gold unlock must fail, and this loot table makes each of the four
            // cards give exactly 20 cash.
            PlayFabServer.SetTitleData("LootTables", "{\"BASIC\":{\"Cards\":4,\"Items\":[{\"ID\":\"CASH\",\"Min\":20,\"Max\":20,\"Weight\":1}]}}");
        });
        // Only the next ad is skipped; the second ad request in this test completes.
        Ads.SetNextResult(UnityEngine.Advertisements.ShowResult.Skipped);
        Do("click MainPage.OpenMatchCrate 0", "click CrateDialogBox.UnlockCrate 0", "wait 1");
        Assert.Equal("Ad not available", PageManager.GetInstance().messageText.text);
        Do("click CrateDialogBox.UnlockCrate 1");
        Assert.Equal("Not enough Gold\n Go to store", PageManager.GetInstance().dialogText.text);
        // A failed gold unlock offers the store and leaves the server's crate list as it was.
        Assert.Equal(Crates("BASIC"), PlayFabServer.GetReadOnlyData(id, "MatchCrate").Replace(" ", ""));
        Do("click PageManager.DialogYes", "wait 1");
        Assert.NotNull(Get<IAPPage>());
        // The second ad unlock opens the crate without touching the 5 gold and empties the
        // server's crate list.
        Do("click MainMenuPageManager.OpenPage MainMenuPage", "click MainPage.OpenMatchCrate 0", "click CrateDialogBox.UnlockCrate 0", "wait 2");
        LootCardComponent[] cards = UnityEngine.Object.FindObjectsOfType<LootCardComponent>();
        Assert.Equal(4, cards.Length);
        Assert.Equal(5, PlayFabServer.GetBalance(id, "GO"));
        Assert.Equal(Crates(), PlayFabServer.GetReadOnlyData(id, "MatchCrate").Replace(" ", ""));
        int cash = User.Cash;
        Array.ForEach(cards, c => c.Flip());
        Do("wait 2");
        // Four cards at 20 cash each give the 80 expected.
        Assert.Equal(cash + 80, (int)User.Cash);
        Assert.NotNull(Get<MainPage>());
    }

    [Fact]
    public void GuestsAreRefusedStatsAndCrates()
    {
        Guest();
        // Guests never see the crate panel, and the stats and crate buttons only show a message.
        Assert.False(Get<MainPage>().cratePanelGO.activeSelf);
        Do("click MainPage.OpenUserDisplay 1");
        Assert.Equal("Cannot see User details on a guest account", PageManager.GetInstance().messageText.text);
        Assert.Null(Get<UserDisplay>());
        Do("click MainPage.OpenMatchCrate 0");
        Assert.Equal("Cannot open MatchCrate on guest account", PageManager.GetInstance().messageText.text);
        Assert.False(Get<MainPage>().crateDialogBox.gameObject.activeSelf);
        Do("click MainMenuPageManager.OpenPage SettingsPage");
        Assert.True(Get<SettingsPage>().accountPanels[0].activeInHierarchy);
        Assert.False(Get<SettingsPage>().accountPanels[1].activeInHierarchy);
    }

    [Fact]
    public void SocialLinksOpenTheirAddresses()
    {
        Guest();
        foreach (string site in new[] { "Twitter", "Facebook", "Youtube", "Instagram" })
        {
            Do("click MainPage.Open" + site);
            Assert.Contains(site.ToLowerInvariant(), Engine.LastOpenedUrl);
        }
    }

    [Fact]
    public void SettingsShowTheAccountAndChangeTheEmail()
    {
        string id = LoginWith("walt");
        string shown = Do("click MainMenuPageManager.OpenPage SettingsPage", "show SettingsPage");
        Assert.Contains("playfabAccountText = " + id, shown);
        Assert.Contains("usernameText = walt", shown);
        Assert.Contains("emailInputBox = walt@old.example", shown);
        Do("type SettingsPage.emailInputBox nope", "click SettingsPage.UpdateAccount", "wait 0.5");
        Assert.Equal("Email address is not valid", PageManager.GetInstance().messageText.text);
        Do("type SettingsPage.emailInputBox walt@new.example", "click SettingsPage.UpdateAccount", "wait 0.5");
        Assert.Equal("Account updated", PageManager.GetInstance().messageText.text);
        Assert.Equal("walt@new.example", PlayFabServer.GetAccount("walt").Email);
        Do("click SettingsPage.OpenPanels 1");
        Assert.False(Get<SettingsPage>().panels[0].activeSelf);
        Assert.NotNull(Get<GameButtonCustomizer>());
        Do("click SettingsPage.clearPlayerPrefs");
        Assert.False(PlayerPrefs.HasKey("PlayerPrefsUser"));
    }

    [Fact]
    public void MovedControlAndHandSurviveARestartAndReachTheRig()
    {
        LoginWith("walt");
        // Drags the joystick by (30, 40) and picks hand option 1. Both choices must survive
        // starting the game again straight into the desert map.
        Do("click MainMenuPageManager.OpenPage SettingsPage", "click SettingsPage.OpenPanels 1", "drag JoyStick 30 40",
            "click GameButtonCustomizer.SetHandPosition 1");
        Start(Scene.DesertMap.ToString());
        Engine.Run(1);
        ControlRigController rig = ControlRigController.GetInstance();
        // The drag moves the joystick from the default (-450, -200) to (-420, -160), and hand
        // option 1 shows the left hand only.
        Assert.Equal(new Vector2(-420, -160), rig.joystickGO.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(rig.leftHandGO.activeSelf && !rig.rightHandGO.activeSelf);
        // Resetting brings back the default position, the right hand and hand choice 0.
        Do("click GameButtonCustomizer.ResetUI");
        Assert.Equal(new Vector2(-450, -200), rig.joystickGO.GetComponent<RectTransform>().anchoredPosition);
        Assert.True(rig.rightHandGO.activeSelf);
        Assert.Equal(0, Get<GameButtonCustomizer>().handSelector.currentChoice);
    }

    [Fact]
    public void TheRigRestoresTheLayoutItSavedAndHidesTheControlsAskedFor()
    {
        Start(Scene.DesertMap.ToString());
        Engine.Run(1);
        ControlRigController rig = ControlRigController.GetInstance();
        RectTransform joystick = rig.joystickGO.GetComponent<RectTransform>();
        joystick.anchoredPosition = new Vector2(-300, -100);
        // The rig saves (-300, -100), the joystick is then moved to the origin, and SetRigPosition
        // must put it back.
        Do("click ControlRigController.SaveCurrentPosition");
        joystick.anchoredPosition = new Vector2(0, 0);
        Do("click ControlRigController.SetRigPosition");
        Assert.Equal(new Vector2(-300, -100), joystick.anchoredPosition);
        rig.EnableButton(false, ControlRigController.RigElement.JumpButton, ControlRigController.RigElement.dodgeButtonGo);
        Assert.False(rig.jumpButtobGO.activeSelf || rig.dodgeButtonGo.activeSelf);
    }

    [Fact]
    public void MenuMusicPlaysAndSoundAndMusicMuteEveryRegisteredSource()
    {
        Guest();
        SoundManager sound = SoundManager.GetInstance();
        // Audio records every play, and the menu music must start unmuted on the SoundManager's
        // own source.
        Assert.Contains(Audio.Played, p => p.source == sound.audioSource && p.clip.name == "MenuMusic" && !p.mute);
        AudioSource music = new GameObject("music").AddComponent<AudioSource>();
        AudioSource effect = new GameObject("effect").AddComponent<AudioSource>();
        // The two sources join the music and sound groups, which the toggles below mute
        // separately.
        SoundManager.PlayMusic(music);
        SoundManager.PlaySound(effect);
        Do("click SoundManager.toggleMusic");
        Assert.True(sound.audioSource.mute && music.mute && !effect.mute);
        AudioSource late = new GameObject("late").AddComponent<AudioSource>();
        // A music source that registers after music was muted must start muted.
        sound.AddMusicSource(late);
        Assert.True(late.mute);
        Do("click SoundManager.toggleSound");
        Assert.True(effect.mute);
        // While sound is off, activity sounds still play, but muted.
        SoundManager.PlayActivitySound(UISoundFx.ActivitySoundType.CardFlip);
        Assert.True(Audio.Played.Last().mute);
        Assert.Equal("CardFlip", Audio.Played.Last().clip.name);
        SoundManager.PlayUIButtonSound(UISoundFx.ButtonSoundType.Loud);
        Assert.Equal("Button", Audio.Played.Last().clip.name);
        // Unmuting music unmutes every music source, the late one included, while effects stay
        // muted because sound is still off.
        Do("click SoundManager.MuteMusic false");
        Assert.False(sound.audioSource.mute || music.mute || late.mute);
        Assert.True(effect.mute);
    }
}
