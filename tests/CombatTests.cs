using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CombatTests : GameTest
{
    /// <summary>
    /// Me and MyHealth look the local player up again on every read rather than holding one
    /// reference.
    /// </summary>
    static MatchNetworkManager Match => MatchNetworkManager.GetInstance();
    static NetworkPlayer Me => Match.GetNetworkPlayer();
    static DamageReceiver MyHealth => Me.GetComponent<DamageReceiver>();
    static SlideSelector Ammo => SlideSelector.GetInstance();
    PhotonPlayer bob;
    NetworkPlayer bobs;

    /// <summary>
    /// Filters the cloud's record of sent RPCs by method name, keeping their order. Totals grow
    /// over the whole test, so later checks compare against counts taken earlier.
    /// </summary>
    static List<SentRpc> Sent(string method) => PhotonCloud.SentRpcs.Where(r => r.Method == method).ToList();

    /// <summary>
    /// The assertions compare boxed values with Equals, so Kills, Deaths and Team must stay bytes
    /// and Score an int, as the kill checks expect (byte)1 kills and 100 score.
    /// </summary>
    static Hashtable Props(string primary) => new Hashtable { { "Kills", (byte)0 }, { "Deaths", (byte)0 }, { "Score", 0 }, { "Team", (byte)0 },
        { "CharacterID", "Bravo_1" }, { "PrimaryWeapon", primary }, { "SecondaryWeapon", "Makarych" } };

    // Logged in, the player picks the mode (twice, when not the first) and bob joins, registers and asks for a team.
    void StartMatch(int mode = 0, string bobsPrimary = "ACR", Action inMenu = null)
    {
        StartLoggedIn();
        inMenu?.Invoke();
        Do("click MainMenuPageManager.OpenPage BattlePage", "click ChoiceSelector.Select " + mode);
        if (mode != 0)
        {
            Do("click ChoiceSelector.Select " + mode);
        }
        // bob's RegisterPlayer goes to the match's view, so the test first waits for the match to
        // exist and reach WaitingForPlayers.
        Assert.True(Until(() => Match != null && Match.matchState == MatchNetworkManager.MatchState.WaitingForPlayers));
        bob = PhotonCloud.AddRemotePlayer("bob", null, Props(bobsPrimary));
        PhotonCloud.SendRpcFrom(bob, Match.myView, "RegisterPlayer", bob.ID);
        // Spawn reads the local player's height, so Me must exist and its weapon switch be over
        // before bob is placed.
        Assert.True(Until(() => Me != null && !Me.GetComponent<PlayerInventory>().isSwitchingWeapon));
        PhotonCloud.SendRpcFrom(bob, Match.myView, "TeamRequest", bob.ID);
        bobs = Spawn(bob, 10);
    }

    // The player's copy on this client, that many metres ahead of the camera.
    static NetworkPlayer Spawn(PhotonPlayer owner, float metres)
    {
        Engine.RunFrames(2);
        Transform camera = Camera.main.transform;
        // Puts the copy on the camera's forward line at the local player's height. For example, a
        // camera at (0, 1.6, 0) looking along +Z with 10 metres gives (0, player y, 10).
        Vector3 ahead = camera.position + camera.forward * metres;
        NetworkPlayer player = PhotonCloud.InstantiateFor(owner, "Player", new Vector3(ahead.x, Me.myTransform.position.y, ahead.z), Quaternion.identity).GetComponent<NetworkPlayer>();
        Assert.True(Until(() => player.hasInit, 2));
        return player;
    }

    [Fact]
    public void J29_HoldingFireHitsTheOtherPlayerAndWallsCountsAmmoDownAndReloads()
    {
        StartMatch();
        // The HUD shows a full 30-round magazine at the start.
        Assert.Contains("currentAmmoText = 30", Do("show SlideSelector"));
        Do("input Fire1 down", "wait 0.5", "input Fire1 up");
        int fired = 30 - Ammo.currentAmmo;
        // Half a second of held fire is expected to fire 4 to 8 rounds. With bob straight ahead,
        // each round sends one ProxyFireWeapon and one ReceiveDamage.
        Assert.InRange(fired, 4, 8);
        Assert.Equal(fired, Sent("ProxyFireWeapon").Count);
        List<SentRpc> hits = Sent("ReceiveDamage");
        Assert.Equal(fired, hits.Count);
        // Each hit's first three arguments are 22 damage, the local player's ID and the Head bone,
        // and each is addressed to bob.
        Assert.All(hits, hit => Assert.Equal(new object[] { 22f, PhotonNetwork.player.ID, (int)HumanBodyBones.Head }, hit.Args.Take(3)));
        Assert.All(hits, hit => Assert.Same(bob, hit.TargetPlayer));
        Assert.Contains(Audio.Played, sound => sound.clip != null && sound.clip.name == "Hitmarker");

        // bob moves himself far off the line of fire, so the next burst hits only walls. The
        // ReceiveDamage total stays at the first burst's count while hit effects and bullet holes
        // appear, and the reload image is expected.
        PhotonCloud.SendRpcFrom(bob, bobs.myPhotonView, "NetworkMove", new Vector3(-40, 0, -40), 0f);
        Do("wait 1", "input Fire1 down", "wait 3", "input Fire1 up");
        Assert.Equal(fired, Sent("ReceiveDamage").Count);
        Assert.NotEmpty(Sent("NetSpawnBulletHitEffect"));
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("BulletHole"));
        Assert.Contains("reloadImage: shown", Do("show CrosshairController"));
        Do("wait 2");
        Assert.Equal((30, 150), (Ammo.currentAmmo, Ammo.reserveAmmo));

        Do("input Fire1 down", "input Fire1 up");
        int left = Ammo.currentAmmo;
        Do("input Reload down", "input Reload up", "wait 2");
        // A manual reload takes only the missing rounds from the reserve. If one round was fired,
        // left is 29 and the result is (30, 150 - 30 + 29) = (30, 149).
        Assert.Equal((30, 150 - 30 + left), (Ammo.currentAmmo, Ammo.reserveAmmo));

        int bullets = Object.FindObjectsOfType<GunBullet>().Length;
        // bob's ProxyFireWeapon makes his copy here spawn bullets, yet this client sends no
        // ReceiveDamage for them.
        PhotonCloud.SendRpcFrom(bob, bobs.myPhotonView, "ProxyFireWeapon");
        Engine.RunFrames(2);
        Assert.True(Object.FindObjectsOfType<GunBullet>().Length > bullets);
        Assert.Equal(fired, Sent("ReceiveDamage").Count);
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void J30_DamageToZeroKillsThePlayerTheMasterCountsTheKillAndThePlayerRespawns()
    {
        StartMatch();
        Vector3 from = bobs.myTransform.position;
        // Six hip hits of 22 take 132, leaving the 18 asserted below, so health starts at the same
        // 150 seen after the respawn.
        for (int i = 0; i < 6; i++)
        {
            PhotonCloud.SendRpcFrom(bob, Me.myPhotonView, "ReceiveDamage", 22f, bob.ID, (int)HumanBodyBones.Hips, from);
        }
        Engine.RunFrames(2);
        Assert.Equal((18f, false), (MyHealth.health, Me.isDead));
        // This 22-point head hit is larger than the 18 left, and health is expected to stop at 0,
        // not -4.
        PhotonCloud.SendRpcFrom(bob, Me.myPhotonView, "ReceiveDamage", 22f, bob.ID, (int)HumanBodyBones.Head, from);
        Engine.RunFrames(2);
        Assert.Equal((0f, true), (MyHealth.health, Me.isDead));
        Assert.Equal((byte)1, PhotonNetwork.player.CustomProperties["Deaths"]);
        // The kill goes to bob: one kill, 100 score, and a ConfirmKill to his client with true. A
        // body-shot kill gets false instead, as the next test shows.
        Assert.Equal(((byte)1, 100), (bob.CustomProperties["Kills"], bob.CustomProperties["Score"]));
        Assert.Equal(new object[] { PhotonNetwork.player.ID, true }, Sent("ConfirmKill").Single(r => r.TargetPlayer == bob).Args);
        Assert.NotEmpty(Sent("ShowKillFeed"));
        Assert.NotEmpty(Sent("NetworkDie"));
        // Firing while dead must not spend ammo.
        Do("input Fire1 down", "wait 0.5", "input Fire1 up");
        Assert.Equal(30, Ammo.currentAmmo);

        // Five seconds later the player is back at 150 health and can fire again.
        Do("wait 5");
        Assert.Equal((150f, false), (MyHealth.health, Me.isDead));
        Assert.NotEmpty(Sent("NetworkRevive"));
        Do("input Fire1 down", "wait 0.3", "input Fire1 up");
        Assert.True(Ammo.currentAmmo < 30);
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void ABodyShotKillIsNoHeadshotAndTheKillAtTheScoreLimitEndsTheMatchOnTheGameOverPage()
    {
        StartMatch();
        NetworkPlayer me = Me;
        // With 1400 score, this kill's 100 takes bob to 1500, which the test expects to end the
        // match. A 500-point Hips hit kills in one shot and is no headshot.
        PhotonCloud.SetPlayerProperties(bob, new Hashtable { { "Score", 1400 } });
        PhotonCloud.SendRpcFrom(bob, Me.myPhotonView, "ReceiveDamage", 500f, bob.ID, (int)HumanBodyBones.Hips, Vector3.zero);
        Engine.RunFrames(2);
        Assert.Equal(new object[] { PhotonNetwork.player.ID, false }, Sent("ConfirmKill").Single().Args);
        Assert.True(Until(() => Match.matchState == MatchNetworkManager.MatchState.MatchEnd, 2));
        Assert.False(Match.didWin);
        // After the match ends there is no revive even six seconds later. The death is stored on
        // the server as the DEATH statistic.
        Do("wait 6");
        Assert.True(me.isDead);
        Assert.Empty(Sent("NetworkRevive"));
        Assert.Contains("resultText = Defeat", Do("show GameOver_GamePage"));
        Assert.True(Until(() => PlayFabServer.GetStatistic(PlayFabServer.GetAccount("alice").PlayFabId, "DEATH") == 1, 2));

        // our own headshot kill of bob, confirmed by his client, counts for the primary weapon
        PhotonCloud.SendRpcFrom(bob, bobs.myPhotonView, "ConfirmKill", bob.ID, true);
        Engine.RunFrames(2);
        // Only the headshot kill confirmed by bob's client is counted.
        Assert.Equal(1, (int)UserManager.GetInstance().playerMatchStatData.pHeadShotCount);
        Assert.DoesNotContain("Error:", Output);
        // Leaving from the game-over page must bring back the main menu with its MainPage.
        Do("click GameOver_GamePage.LeaveMatch");
        Assert.True(Until(() => InScene(RougeGameManager.GameScenes.MainMenu) && Host.Find(typeof(MainPage)) != null));
    }

    [Fact]
    public void InATeamMatchTheKilledPlayerRespawnsBesideALivingTeammateEveryTime()
    {
        // Mode 1 is the team match here. carol joins the local player's team through her Team
        // property and is spawned 30 metres ahead.
        StartMatch(1);
        Hashtable props = Props("ACR");
        props["Team"] = (byte)Match.OwnerPlayersTeam;
        PhotonPlayer carol = PhotonCloud.AddRemotePlayer("carol", null, props);
        PhotonCloud.SendRpcFrom(carol, Match.myView, "RegisterPlayer", carol.ID);
        NetworkPlayer mate = Spawn(carol, 30);
        // Each round kills the player with a 500-point hit and waits out the respawn. The new
        // position must equal carol's exactly, and the revive total grows by one per round.
        for (int i = 1; i <= 2; i++)
        {
            PhotonCloud.SendRpcFrom(bob, Me.myPhotonView, "ReceiveDamage", 500f, bob.ID, (int)HumanBodyBones.Hips, Vector3.zero);
            Do("wait 6");
            Assert.False(Me.isDead);
            Assert.Equal(i, Sent("NetworkRevive").Count);
            Assert.Equal(mate.myTransform.position, Me.myTransform.position);
        }
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void ShotsSpareTeammatesAndOneself()
    {
        StartMatch(1);
        Hashtable props = Props("ACR");
        props["Team"] = (byte)Match.OwnerPlayersTeam;
        PhotonPlayer carol = PhotonCloud.AddRemotePlayer("carol", null, props);
        PhotonCloud.SendRpcFrom(carol, Match.myView, "RegisterPlayer", carol.ID);
        NetworkPlayer mate = Spawn(carol, 30), foe = bobs;
        Assert.NotEqual(mate.myTeam, foe.myTeam);
        (mate.myTransform.position, foe.myTransform.position) = (bobs.myTransform.position, new Vector3(-40, 0, -40));
        // The teammate now stands where bob stood, ten metres ahead in the line of fire, and bob
        // is far off, so the burst must send no damage.
        Do("input Fire1 down", "wait 0.5", "input Fire1 up");
        Assert.Empty(Sent("ReceiveDamage"));
        // Damage applied directly to the local player's own hitboxes is expected to return false
        // for exactly two of them and to send no RPC.
        Assert.Equal(2, Me.GetComponentsInChildren<HitBox>().Count(hitBox => !hitBox.Damage(Vector3.zero, 50f, DamageReceiver.DamageType.Normal)));
        Assert.Empty(Sent("ReceiveDamage"));

        (mate.myTransform.position, foe.myTransform.position) = (foe.myTransform.position, mate.myTransform.position);
        // After the swap bob stands in the line of fire and carol is away, so every hit now goes
        // to bob's owner.
        Do("input Fire1 down", "wait 0.5", "input Fire1 up");
        Assert.NotEmpty(Sent("ReceiveDamage"));
        Assert.All(Sent("ReceiveDamage"), hit => Assert.Same(foe.owner, hit.TargetPlayer));
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void J20_TheShotgunWithTheMuzzleSelectedInTheMenuFiresPelletsWithItsDamage()
    {
        // Before the match the menu selects weapon index 1 and buys a part with cash, then fits
        // it. The shotgun then starts with 8 loaded and 32 in reserve.
        StartMatch(0, "Saiga", () => Do("click MainPage.OpenWeaponPage 0", "click WeaponSelectionPage.Click 1", "click WeaponSelectionPage.Select",
            "click WeaponPartListComponent.ShowParts 1", "click WeaponPartOptionComponent.Click 1", "click WeaponPartOptionComponent.BuyPart_WithCash",
            "click PageManager.PurchaseConfirm", "wait 1", "click WeaponPartOptionComponent.SelectPart", "wait 1"));
        Assert.Equal((8, 32), (Ammo.currentAmmo, Ammo.reserveAmmo));
        Do("input Fire1 down", "input Fire1 up", "wait 1");
        List<SentRpc> hits = Sent("ReceiveDamage");
        Assert.NotEmpty(hits);
        // One trigger pull sends several hits of 17 damage each. Eight pellets are found in the
        // pool, counting inactive ones.
        Assert.All(hits, hit => Assert.Equal(17f, hit.Args[0]));
        Assert.Equal(8, PoolManager.GetInstance().GetComponentsInChildren<GunBullet>(true).Length);
        Do("wait 2");
        // One shell is spent and none is reloaded from the reserve.
        Assert.Equal((7, 32), (Ammo.currentAmmo, Ammo.reserveAmmo));

        // bob's shotgun fires its pellets on his copy here
        PhotonCloud.SendRpcFrom(bob, bobs.myPhotonView, "ProxyFireWeapon");
        Engine.RunFrames(2);
        Assert.Equal(8, Object.FindObjectsOfType<GunBullet>().Length);
        Assert.DoesNotContain("Error:", Output);
    }

    [Fact]
    public void J20_AMuzzleSetUpAgainOrSwappedInTheMatchKeepsOnlyTheFittedPartsBonus()
    {
        StartMatch(0, "ACR", () => Do("click MainPage.OpenWeaponPage 0", "click WeaponPartListComponent.ShowParts 1", "click WeaponPartOptionComponent.Click 1",
            "click WeaponPartOptionComponent.BuyPart_WithCash", "click PageManager.PurchaseConfirm", "wait 1", "click WeaponPartOptionComponent.SelectPart", "wait 1"));
        WeaponObject acr = Me.GetComponent<PlayerInventory>().currentWeapon;
        // The ACR starts the match with the part bought in the menu, and LocalPartsInit sets its
        // parts up a second time.
        acr.LocalPartsInit("ACR");
        Do("input Fire1 down", "input Fire1 up", "wait 1");
        // 27 is expected, 5 above the plain ACR's 22 in the firing test, so the part's bonus
        // counts once even though the parts were set up twice.
        Assert.Equal(27f, Sent("ReceiveDamage").Last().Args[0]);
        acr.AddPart(WeaponPartType.Muzzle, "Suppressor");
        Do("input Fire1 down", "input Fire1 up", "wait 1");
        // Swapping the Suppressor into the muzzle slot brings the damage back to 22, so the menu
        // part's bonus is dropped once it is replaced.
        Assert.Equal(22f, Sent("ReceiveDamage").Last().Args[0]);
    }
}
