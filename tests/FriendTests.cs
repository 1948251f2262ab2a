/*
 * Drives friend features from alice's logged-in client while bob's side is changed directly
 * through PlayFabServer and PhotonCloud. Each test makes a change on one side, then polls
 * SocialManager's allFriends, allFriendPending and allFriendRequest maps until a periodic sync
 * copies the server state across. Server friend tags tell apart the changes the server makes at
 * once from the ones that appear locally only after a sync.
 */
using PlayFab;
using PlayFab.ClientModels;
using RogueAgents.Social;
using StandIn;
using Xunit;

public class FriendTests : GameTest
{
    /// <summary>
    /// Looked up on each use, since the game only exists once the test body starts it.
    /// </summary>
    SocialManager Social => SocialManager.GetInstance();

    /// <summary>
    /// Server friend tags and cloud-script arguments take PlayFab ids, while the tests name players
    /// by username.
    /// </summary>
    static string Id(string user) => PlayFabServer.GetAccount(user).PlayFabId;

    // The first sync runs 10 s after login, then one every syncRate (5) seconds.
    static bool Synced(System.Func<bool> condition) => Until(condition, 20f);

    /// <summary>
    /// Runs a SocialManager cloud-script call with only a success callback and waits up to 2 s for
    /// its result, failing the test if none comes; a refusal is then read from the result's Error.
    /// </summary>
    ExecuteCloudScriptResult Run(System.Action<string, System.Action<ExecuteCloudScriptResult>, System.Action<PlayFabError>> script, string id)
    {
        ExecuteCloudScriptResult answer = null;
        script(id, r => answer = r, null);
        Assert.True(Until(() => answer != null, 2f));
        return answer;
    }

    [Fact]
    public void LookUpSendAcceptAndRemoveAFriend()
    {
        StartLoggedIn("alice");
        string bob = PlayFabServer.CreateAccount("bob", "secret2");
        PhotonCloud.SetOnline(bob, true);

        GetAccountInfoResult found = null;
        Social.GetUserAccountInfo("bob", r => found = r, null);
        Assert.True(Until(() => found != null, 2f));
        Assert.Equal(bob, found.AccountInfo.PlayFabId);
        GetPlayerProfileResult profile = null;
        Social.GetUserProfile(found.AccountInfo.PlayFabId, r => profile = r, null);
        Assert.True(Until(() => profile != null, 2f));
        Assert.Equal("bob", Social.ConverProfileToUSer(profile.PlayerProfile).username);

        Assert.Null(Run(Social.SendFriendRequest, bob).Error);
        // A repeat request to the same player is refused on the result rather than opening a
        // second one.
        Assert.Contains("already open", Run(Social.SendFriendRequest, bob).Error.Message);
        Assert.True(Synced(() => Social.allFriendPending.ContainsKey("bob")));
        Assert.Equal(User.StateTag.Requested, PlayFabServer.GetFriendTag(bob, Id("alice")));

        PlayFabServer.ExecuteCloudScriptAs(bob, "AcceptFriendRequest", new { PlayFabId = Id("alice") });
        User friend = null;
        // Bob was set online in Photon at the start, so the new friend must arrive already marked
        // online.
        Assert.True(Synced(() => Social.allFriends.TryGetValue("bob", out friend) && friend.IsOnline));
        Assert.True(friend.isFriend);
        Assert.Equal(1, Social.onlineFriendsCount);
        Assert.Empty(Social.allFriendPending);

        Run(Social.RemoveFriend, bob);
        Assert.True(Synced(() => Social.allFriends.Count == 0));
        // Removal clears the tag in both directions on the server, not only in alice's entry.
        Assert.Null(PlayFabServer.GetFriendTag(bob, Id("alice")));
        Assert.Null(PlayFabServer.GetFriendTag(Id("alice"), bob));

        AddFriendResult added = null;
        // AddFriend writes bob straight into alice's server friend list, with no request step.
        NetworkConnector.GetInstance().AddFriend("bob", r => added = r, null);
        Assert.True(Until(() => added != null, 2f));
        Assert.True(PlayFabServer.GetAccount("alice").Friends.ContainsKey(bob));
    }

    [Fact]
    public void AnIncomingRequestIsAcceptedAndTheFriendsPresenceFollowsPhoton()
    {
        StartLoggedIn("alice");
        string bob = PlayFabServer.CreateAccount("bob", "secret2");
        // Bob's request is made on the server, so it reaches alice only through a sync.
        PlayFabServer.ExecuteCloudScriptAs(bob, "SendFriendRequest", new { PlayFabId = Id("alice") });
        Assert.True(Synced(() => Social.allFriendRequest.ContainsKey("bob")));
        Assert.Equal(User.StateTag.Pending, PlayFabServer.GetFriendTag(bob, Id("alice")));

        Run(Social.AcceptFriendRequest, bob);
        // Accepting changes the server tag at once; the local maps catch up only after a sync.
        Assert.Equal(User.StateTag.Friend, PlayFabServer.GetFriendTag(bob, Id("alice")));
        User friend = null;
        Assert.True(Synced(() => Social.allFriends.TryGetValue("bob", out friend)));
        Assert.Empty(Social.allFriendRequest);
        // Bob was never set online, so the new friend starts offline.
        Assert.False(friend.IsOnline);

        PhotonCloud.SetOnline(bob, true);
        Assert.True(Synced(() => Social.allFriends["bob"].IsOnline && Social.onlineFriendsCount == 1));
        PhotonCloud.SetOnline(bob, false);
        Assert.True(Synced(() => Social.onlineFriendsCount == 0));
        Assert.False(Social.allFriends["bob"].IsOnline);
    }

    [Fact]
    public void GuestsNeverSync()
    {
        Start();
        Until(() => InScene(RougeGameManager.GameScenes.ConnectionScene));
        Do("click ConnectionSceneControl.PlayAsGuest");
        Assert.True(Until(() => InScene(RougeGameManager.GameScenes.MainMenu)));
        string bob = PlayFabServer.CreateAccount("bob", "secret2");
        // SessionPlayFabId is the guest's own id, so a request to the guest does exist on the
        // server.
        PlayFabServer.ExecuteCloudScriptAs(bob, "SendFriendRequest", new { PlayFabId = PlayFabServer.SessionPlayFabId });

        Social.SetSynchState(true);
        // Even with sync switched on, a guest never receives the request during the whole wait,
        // and canSync stays false.
        Assert.False(Synced(() => Social.allFriendRequest.Count > 0));
        Assert.False(Social.canSync);
    }
}
