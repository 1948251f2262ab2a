/*
 * Keeps the local player's friend state in four username-keyed dictionaries: friends, outgoing
 * pending requests, incoming requests and search results. It moves a User between them as the
 * relationship changes. Server-side relationship changes go through named cloud scripts via
 * NetworkConnector, while PlayFab profile and friend-list calls are made here directly. Update
 * polls on a timer: SyncFriendList rebuilds the dictionaries from PlayFab, then Photon's
 * FindFriends reports presence to UpdateFriendOnlineStatus, which matches Photon users to stored
 * Users by PlayFab ID and restarts the timer. The syncing flag and lastSyncTime are the shared
 * state that keep Update from starting a second sync while one is pending.
 */
using PlayFab;
using PlayFab.ClientModels;
using Photon;
using PlayFab.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RogueAgents.Social;


public class SocialManager : Singleton<SocialManager>
{
    public delegate void VoidEvent();
    public event VoidEvent OnFriendListUpdate;
    public event VoidEvent OnPhotonFriendUpdate;

    /// <summary>
    /// Only UpdateFriendOnlineStatus writes this, copying the online count handed to it by the
    /// presence callback.
    /// </summary>
    public int onlineFriendsCount { get; private set; }

    /// <summary>
    /// True while a sync request or its presence lookup is pending, and Update starts no new sync
    /// while it is set; only UpdateFriendOnlineStatus or a failed SyncFriendList clear it.
    /// </summary>
    public bool syncing;

    /// <summary>
    /// The time in seconds how often to check for updates
    /// </summary>
    public float syncRate = 5f;

    /// <summary>
    /// Gate for polling, set through SetSynchState and cleared on Logout.
    /// </summary>
    public bool canSync = false;
    /// <summary>
    /// Time.time after which Update may start the next sync; it is pushed forward after each
    /// completed or failed sync.
    /// </summary>
    private float lastSyncTime = 0f;

    #region Friend Data

    /// <summary>
    /// These are keyed by display name, or by PlayFab ID when a synced profile has no display name,
    /// not by PlayFab ID in general.
    /// </summary>
    public Dictionary<string, User> allFriends;
    public Dictionary<string, User> allFriendPending;
    public Dictionary<string, User> allFriendRequest;

    /// <summary>
    /// Dictionary holding users that are returned after searching. Meant to be cleared if a user decides to clear a seach results
    /// </summary>
    public Dictionary<string, User> allSearchedUsers;

    #endregion

    protected override void SingletonAwake()
    {
        InitDictionaries();

        // Starts true, so Update cannot sync until UpdateFriendOnlineStatus or a failed
        // SyncFriendList clears it.
        syncing = true;
    }

    /// <summary>
    /// Replaces the dictionaries with new empty ones rather than clearing them, so code still
    /// holding a reference to an old dictionary keeps its old contents.
    /// </summary>
    void InitDictionaries()
    {
        allFriends = new Dictionary<string, User>();
        allFriendPending = new Dictionary<string, User>();
        allFriendRequest = new Dictionary<string, User>();
        allSearchedUsers = new Dictionary<string, User>();
    }

    #region User data
    /// <summary>
    /// Moves a searched user into the pending list once a request has been sent; the username must
    /// not already be pending, since Dictionary.Add throws on a duplicate key.
    /// </summary>
    public void AddFriendToRequest(User user)
    {
        if (allSearchedUsers.ContainsKey(user.username))
        {
            allSearchedUsers.Remove(user.username);
        }

        user.friendStateTag = User.StateTag.Pending;

        allFriendPending.Add(user.username, user);
    }

    /// <summary>
    /// Takes the user out of every relationship list and returns them to the search results tagged
    /// NotFriends, so they can be requested again; Add throws if the name is already among the
    /// search results.
    /// </summary>
    public void RemoveFriendFromRequest(User user)
    {
        if (allFriendPending.ContainsKey(user.username))
        {
            allFriendPending.Remove(user.username);
        }

        if (allFriends.ContainsKey(user.username))
        {
            allFriends.Remove(user.username);
        }

        if (allFriendRequest.ContainsKey(user.username))
        {
            allFriendRequest.Remove(user.username);
        }

        user.friendStateTag = User.StateTag.NotFriends;

        allSearchedUsers.Add(user.username, user);
    }

    /// <summary>
    /// Moves the user out of the pending, search and request lists into allFriends with the Friend
    /// tag; Add throws if they are already a friend.
    /// </summary>
    public void AddToFriendList(User user)
    {
        if (allFriendPending.ContainsKey(user.username))
        {
            allFriendPending.Remove(user.username);
        }

        if (allSearchedUsers.ContainsKey(user.username))
        {
            allSearchedUsers.Remove(user.username);
        }

        if (allFriendRequest.ContainsKey(user.username))
        {
            allFriendRequest.Remove(user.username);
        }

        user.friendStateTag = User.StateTag.Friend;

        allFriends.Add(user.username, user);
    }
    #endregion

    #region PlayFab Methods

    /// <summary>
    /// The three wrappers differ only in the cloud script name taken from FriendCloudScript; the
    /// target is identified by PlayFab ID, not username.
    /// </summary>
    public void SendFriendRequest(string playfabId, Action<ExecuteCloudScriptResult> successMethod, Action<PlayFabError> failureMethod)
    {
        NetworkConnector.GetInstance().ExecuteFriendCloudScript(FriendCloudScript.SendFriendRequest, playfabId, successMethod, failureMethod);
    }

    public void AcceptFriendRequest(string playfabId, Action<ExecuteCloudScriptResult> successMethod, Action<PlayFabError> failureMethod)
    {
        NetworkConnector.GetInstance().ExecuteFriendCloudScript(FriendCloudScript.AcceptFriendRequest, playfabId, successMethod, failureMethod);
    }

    public void RemoveFriend(string playfabId, Action<ExecuteCloudScriptResult> successMethod, Action<PlayFabError> failureMethod)
    {
        NetworkConnector.GetInstance().ExecuteFriendCloudScript(FriendCloudScript.RemoveFriend, playfabId, successMethod, failureMethod);
    }

    /// <summary>
    /// Get the friend list result for the currently logged user
    /// </summary>
    /// <param name="successMethod"></param>
    /// <param name="failureMethod"></param>
    public void GetFriendList(Action<GetFriendsListResult> successMethod, Action<PlayFabError> failureMethod)
    {
        NetworkConnector.GetInstance().GetFriendList(successMethod, failureMethod);
    }

    /// <summary>
    /// Get the user info of a particular user given their username. Will not get friend usernames by default.
    /// </summary>
    /// <param name="successMethod"></param>
    /// <param name="failureMethod"></param>
    public void GetUserAccountInfo(string username, Action<GetAccountInfoResult> successMethod, Action<PlayFabError> failureMethod)
    {
        GetAccountInfoRequest request = new GetAccountInfoRequest() { Username = username };

        // An error with HttpCode 0 is handed to NetworkConnector.LostConnection and the caller's
        // failure callback is not invoked; only other errors reach failureMethod.
        PlayFabClientAPI.GetAccountInfo(request, (GetAccountInfoResult result) =>
        {
            successMethod?.Invoke(result);
        }, (PlayFabError error) => 
        {
            if(error.HttpCode == 0)
            {
                NetworkConnector.GetInstance().LostConnection();
            } else
            {
                failureMethod?.Invoke(error);
            }
        });
    }

    /// <summary>
    /// Get the profile of a player. Basic info is given whether user is a friend or not, this gives extra info like steam stats.
    /// </summary>
    /// <param name="playfabId"></param>
    /// <param name="successMethod"></param>
    /// <param name="failureMethod"></param>
    public void GetUserProfile(string playfabId, Action<GetPlayerProfileResult> successMethod, Action<PlayFabError> failureMethod)
    {
        PlayerProfileViewConstraints viewConstraints = new PlayerProfileViewConstraints()
        {
            ShowCreated = true,
            ShowDisplayName = true,
            ShowLastLogin = true,
            ShowStatistics = true,
        };

        GetPlayerProfileRequest request = new GetPlayerProfileRequest() { PlayFabId = playfabId, ProfileConstraints = viewConstraints };

        PlayFabClientAPI.GetPlayerProfile(request, (GetPlayerProfileResult result) =>
        {
            successMethod?.Invoke(result);
        }, (PlayFabError error) =>
        {
            if (error.HttpCode == 0)
            {
                NetworkConnector.GetInstance().LostConnection();
            }
            else
            {
                failureMethod?.Invoke(error);
            }
        });
    }

    public void SyncFriendList(Action successMethod, Action failureMethod)
    {
        syncing = true;

        // Statistics are requested so that ConverProfileToUSer can read XP from each friend's
        // profile.
        PlayerProfileViewConstraints viewConstraints = new PlayerProfileViewConstraints()
        {
            ShowCreated = true,
            ShowDisplayName = true,
            ShowLastLogin = true,
            ShowStatistics = true,
        };

        GetFriendsListRequest request = new GetFriendsListRequest() { ProfileConstraints = viewConstraints };

        PlayFabClientAPI.GetFriendsList(request, (GetFriendsListResult result) => 
        {
            List<PlayFab.ClientModels.FriendInfo> friendList = result.Friends;
            // All four dictionaries, search results included, are rebuilt from the server response
            // on each sync, so local moves made since the last sync give way to the server's view.
            InitDictionaries();

            // A null friend list leaves every dictionary empty and still counts as success, so the
            // presence lookup still runs.
            if(friendList == null)
            {
                successMethod?.Invoke();
                return;
            }

            for (int i = 0; i < friendList.Count; i++)
            {
                // A missing display name falls back to the PlayFab ID so the entry still has a
                // dictionary key.
                if(friendList[i].Profile.DisplayName == null)
                {
                    friendList[i].Profile.DisplayName = friendList[i].FriendPlayFabId;
                }

                if(friendList[i].Tags != null && friendList[i].Tags.Count > 0)
                {
                    // Only the first tag decides the list, and tags other than Friend, Requested
                    // or Pending are skipped; untagged entries go into allFriendPending carrying
                    // the NotFriends tag.
                    switch(friendList[i].Tags[0])
                    {
                        case User.StateTag.Friend:
                            allFriends.Add(friendList[i].Profile.DisplayName, ConverProfileToUSer(friendList[i].Profile, friendList[i].Tags[0]));
                            break;
                        case User.StateTag.Requested:
                            allFriendRequest.Add(friendList[i].Profile.DisplayName, ConverProfileToUSer(friendList[i].Profile, friendList[i].Tags[0]));
                            break;
                        case User.StateTag.Pending:
                            allFriendPending.Add(friendList[i].Profile.DisplayName, ConverProfileToUSer(friendList[i].Profile, friendList[i].Tags[0]));
                            break;
                        default:
                            //Do nothing, cloud script should take care of this
                            break;
                    }
                } else
                {
                    //Not friends by default
                    allFriendPending.Add(friendList[i].Profile.DisplayName, ConverProfileToUSer(friendList[i].Profile));
                }

            }
            // On success syncing stays true; it is cleared only when the Photon presence callback
            // reaches UpdateFriendOnlineStatus.
            successMethod?.Invoke();
        }, (PlayFabError error) =>
        {
            // A failed sync is tried again after syncRate.
            lastSyncTime = Time.time + syncRate;
            syncing = false;
            if (error.HttpCode == 0)
            {
                NetworkConnector.GetInstance().LostConnection();
            }
            else
            {
                failureMethod?.Invoke();
            }
        });
    }
    #endregion

    /// <summary>
    /// Runs with Photon's online count once a presence lookup finishes; if a sync was pending it
    /// ends it and schedules the next one, e.g. at Time.time 100 with syncRate 5, Update may sync
    /// again after 105.
    /// </summary>
    public void UpdateFriendOnlineStatus(int onlineFriends = 0)
    {
        if (syncing)
        {
            lastSyncTime = Time.time + syncRate;
            syncing = false;
        }

        onlineFriendsCount = onlineFriends;

        // Each Photon FriendInfo is matched by UserId against playfabID, searching friends, then
        // pending, then requests; a match skips the later dictionaries, but the dictionary where
        // it matched is still scanned to the end.
        List<FriendInfo> friendList = PhotonNetwork.Friends;

        if (friendList != null)
        {
            for (int i = 0; i < friendList.Count; i++)
            {

                bool find = false;
                //First search amoungst the friend list
                foreach (KeyValuePair<string, User> entry in allFriends)
                {
                    if (entry.Value.playfabID == friendList[i].UserId)
                    {
                        entry.Value.PhotonUpdate(friendList[i]);
                        find = true;
                    }
                }

                //Then search pending list
                if (!find)
                {
                    foreach (KeyValuePair<string, User> entry in allFriendPending)
                    {
                        if (entry.Value.playfabID == friendList[i].UserId)
                        {
                            entry.Value.PhotonUpdate(friendList[i]);
                            find = true;
                        }
                    }
                }

                //Then search request list
                if (!find)
                {
                    foreach (KeyValuePair<string, User> entry in allFriendRequest)
                    {
                        if (entry.Value.playfabID == friendList[i].UserId)
                        {
                            entry.Value.PhotonUpdate(friendList[i]);
                            find = true;
                        }
                    }
                }

                // Photon users that match no stored User are only logged.
                if (!find)
                {
                    Debug.Log("Photon Friend does not exist: " + friendList[i].UserId);
                }
            }
        }
    }

    /// <summary>
    /// Returns the PlayFab IDs of all friends, then pending users, then requesters, as one array;
    /// with no data it returns an empty array.
    /// </summary>
    public string[] getAllFriendsArray()
    {
        List<string> friends = new List<string>();

        foreach (KeyValuePair<string, User> entry in allFriends)
        {
            friends.Add(entry.Value.playfabID);
        }

        foreach (KeyValuePair<string, User> entry in allFriendPending)
        {
            friends.Add(entry.Value.playfabID);
        }

        foreach (KeyValuePair<string, User> entry in allFriendRequest)
        {
            friends.Add(entry.Value.playfabID);
        } 

        return friends.ToArray();
    }

    /// <summary>
    /// Gets you the user object from one of the lists. How this method works is: it first searches the search results, then it searches the friends list, then pending lists, then the request lists.
    /// </summary>
    /// <param name="username"></param>
    /// <param name="throwExection"></param>
    /// <returns></returns>
    public User GetUser(string username, bool throwExection = false)
    {
        // A hit in the search results returns without an exception even when throwExection is set;
        // only the three relationship lists throw, each with its own message. When the name is in
        // no list, the method returns null.
        if (allSearchedUsers.ContainsKey(username))
        {
            return allSearchedUsers[username];
        }

        if (allFriends.ContainsKey(username))
        {
            if (throwExection)
            {
                throw new Exception("You are already friends with " + username);
            }

            return allFriends[username];
        }

        if (allFriendPending.ContainsKey(username))
        {
            if (throwExection)
            {
                throw new Exception("You already sent a friend request to " + username);
            }

            return allFriendPending[username];
        }

        if (allFriendRequest.ContainsKey(username))
        {
            if (throwExection)
            {
                throw new Exception(username + " already sent you a friend request");
            }

            return allFriendRequest[username];
        }

        Debug.Log("User not found");

        return null;
    }

    /// <summary>
    /// Conver a user's playfab profile (usually only displayed if the user is a friend or you click on a user from the search) into a usable User object. Entering a tag will override the user tag. 
    /// Otherwise it is not considered a friend by default.
    /// </summary>
    /// <param name="profile"></param>
    /// <returns></returns>
    public User ConverProfileToUSer(PlayerProfileModel profile, string tag = "")
    {
        User user = new User();
        user.playfabID = profile.PlayerId;
        user.username = profile.DisplayName;
        user.statistics = profile.Statistics;

        // XP is the value of the first statistic named "XP", or 0 when there is none or Statistics
        // is null; e.g. statistics Kills=5 and XP=1200 give XP 1200.
        int xp = 0;
        for(int i = 0; profile.Statistics != null && i < profile.Statistics.Count; i++)
        {
            if(profile.Statistics[i].Name == "XP")
            {
                xp = profile.Statistics[i].Value;
                break;
            }
        }

        user.XP = xp;

        // A null or empty tag means NotFriends; any other tag string is stored as it is.
        if (string.IsNullOrEmpty(tag))
        {
            user.friendStateTag = User.StateTag.NotFriends;
        } else
        {
            user.friendStateTag = tag;
        }

        return user;
    }

    /// <summary>
    /// Returns User of the player
    /// </summary>
    /// <returns></returns>
    public User GetPlayerUserProfile()
    {
        // Built from the logged-in account's PlayFab ID and UserManager's username and XP;
        // friendStateTag is left unset.
        User user = new User();

        user.playfabID = NetworkConnector.AccountInfo.PlayFabId;
        user.username = UserManager.GetInstance().username;
        user.XP = UserManager.GetInstance().XP;

        return user;
    }

    public void Update()
    {
        // A sync starts only when syncing is allowed, the timer has passed and no sync is in
        // flight. On success it asks Photon for presence, and that callback resets the timer. A
        // failed sync sets the timer itself (SyncFriendList).
        if (canSync && Time.time > lastSyncTime && !syncing)
        {
            // Set before the request is sent so that later frames see a sync in flight.
            syncing = true;

            SyncFriendList(() =>
            {
                // On success Photon is asked for presence, and its result goes to
                // UpdateFriendOnlineStatus; the empty failure callback suffices because
                // SyncFriendList's error handler already reschedules.
                PhotonNetworkManager.GetInstance().FindFriends(UpdateFriendOnlineStatus);
            }, () => { });
        }
    }


    public void SetSynchState(bool newState)
    {
        // Guests never poll, whatever newState is.
        if (RougeGameManager.isGuest)
        {
            canSync = false;
            return;
        }

        // Either state delays the next possible sync to 10 seconds from now.
        lastSyncTime = Time.time + 10f;

        canSync = newState;
    }

    #region Sorting
    /// <summary>
    /// Comparison for List.Sort that puts the highest XP first: user1 with 100 and user2 with 300
    /// gives 200, so user2 sorts ahead.
    /// </summary>
    static public int GetSortPlayerByXP(User user1, User user2)
    {
        return user2.XP - user1.XP;
    }
    #endregion

    /// <summary>
    /// Stops polling and drops all friend data; the syncing flag is left as it is.
    /// </summary>
    public void Logout()
    {
        canSync = false;
        InitDictionaries();
    }

    /// <summary>
    /// Cloud script function names passed to NetworkConnector.ExecuteFriendCloudScript.
    /// </summary>
    public class FriendCloudScript
    {
        public static string SendFriendRequest = "SendFriendRequest";
        public static string AcceptFriendRequest = "AcceptFriendRequest";
        public static string RemoveFriend = "RemoveFriend";
    }
}
