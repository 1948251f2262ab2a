// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): PlayFabTitleApi, the handlers of
// the client API calls on the stand-in title's store. A handler returns the call's result or throws
// PlayFabServerError to answer with an error.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;

namespace StandIn
{
    internal static partial class PlayFabTitleApi
    {
        #region Accounts and login
        public static LoginResult LoginWithPlayFab(LoginWithPlayFabRequest request)
        {
            PlayFabAccount account = PlayFabServer.FindByUsername(request.Username);
            if (account == null)
            {
                throw new PlayFabServerError(PlayFabErrorCode.AccountNotFound, "User not found");
            }
            if (account.Password != request.Password)
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidUsernameOrPassword, "Invalid username or password");
            }
            return LogIn(account, request.InfoRequestParameters);
        }

        public static LoginResult LoginWithCustomID(LoginWithCustomIDRequest request)
        {
            if (string.IsNullOrEmpty(request.CustomId))
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidParams, "Invalid input parameters: CustomId is required");
            }

            PlayFabAccount account = PlayFabServer.FindByCustomId(request.CustomId);
            if (account == null && request.CreateAccount != true)
            {
                throw new PlayFabServerError(PlayFabErrorCode.AccountNotFound, "User not found");
            }
            if (account == null)
            {
                account = PlayFabServer.NewAccount();
                account.CustomIds.Add(request.CustomId);
            }
            return LogIn(account, request.InfoRequestParameters);
        }

        public static RegisterPlayFabUserResult RegisterPlayFabUser(RegisterPlayFabUserRequest request)
        {
            CheckNewCredentials(request.Username, request.Password, null, request.DisplayName);

            PlayFabAccount account = PlayFabServer.NewAccount();
            account.Username = request.Username;
            account.Password = request.Password;
            account.DisplayName = string.IsNullOrEmpty(request.DisplayName) ? null : request.DisplayName;
            LogIn(account, null);
            // Only an empty result comes back here, while PlayFab's RegisterPlayFabUserResult
            // carries the new PlayFabId, SessionTicket and Username; the caller gets the session
            // only through SessionPlayFabId.
            return new RegisterPlayFabUserResult();
        }

        public static AddUsernamePasswordResult AddUsernamePassword(AddUsernamePasswordRequest request)
        {
            PlayFabAccount account = Session();
            if (account.Username != null)
            {
                throw new PlayFabServerError(PlayFabErrorCode.AccountAlreadyLinked, "The account already has a username and password");
            }
            CheckNewCredentials(request.Username, request.Password, request.Email, null);

            account.Username = request.Username;
            account.Password = request.Password;
            if (!string.IsNullOrEmpty(request.Email))
            {
                account.Email = request.Email;
            }
            PlayFabServer.Changed();
            return new AddUsernamePasswordResult { Username = account.Username };
        }

        public static LinkCustomIDResult LinkCustomID(LinkCustomIDRequest request)
        {
            PlayFabAccount account = Session();
            PlayFabAccount holder = PlayFabServer.FindByCustomId(request.CustomId);
            if (holder != null && holder != account && request.ForceLink != true)
            {
                throw new PlayFabServerError(PlayFabErrorCode.AccountAlreadyLinked, "The custom ID is linked to another account");
            }
            if (holder != null)
            {
                holder.CustomIds.Remove(request.CustomId);
            }
            account.CustomIds.Add(request.CustomId);
            PlayFabServer.Changed();
            return new LinkCustomIDResult();
        }

        public static UnlinkCustomIDResult UnlinkCustomID(UnlinkCustomIDRequest request)
        {
            PlayFabAccount account = Session();
            string customId = request.CustomId ?? account.CustomIds.LastOrDefault();
            if (customId == null || !account.CustomIds.Remove(customId))
            {
                throw new PlayFabServerError(PlayFabErrorCode.CustomIdNotLinked, "Custom ID not linked to this account");
            }
            PlayFabServer.Changed();
            return new UnlinkCustomIDResult();
        }

        public static GetAccountInfoResult GetAccountInfo(GetAccountInfoRequest request)
        {
            PlayFabAccount self = Session();
            // Only Username is read here; the request's PlayFabId, Email and TitleDisplayName
            // lookups that PlayFab supports are ignored, so without Username the caller always
            // gets their own account.
            PlayFabAccount account = string.IsNullOrEmpty(request.Username) ? self : PlayFabServer.FindByUsername(request.Username);

            if (account == null)
            {
                throw new PlayFabServerError(PlayFabErrorCode.AccountNotFound, "User not found");
            }
            return new GetAccountInfoResult { AccountInfo = AccountInfoOf(account, account == self) };
        }

        public static GetPlayerProfileResult GetPlayerProfile(GetPlayerProfileRequest request)
        {
            PlayFabAccount account = string.IsNullOrEmpty(request.PlayFabId) ? Session() : PlayFabServer.FindById(request.PlayFabId);
            if (account == null)
            {
                throw new PlayFabServerError(PlayFabErrorCode.AccountNotFound, "Profile not found");
            }
            return new GetPlayerProfileResult { PlayerProfile = ProfileOf(account) };
        }

        public static AddOrUpdateContactEmailResult AddOrUpdateContactEmail(AddOrUpdateContactEmailRequest request)
        {
            if (!IsEmail(request.EmailAddress))
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidEmailAddress, "Email address is not valid");
            }
            Session().Email = request.EmailAddress;
            PlayFabServer.Changed();
            return new AddOrUpdateContactEmailResult();
        }

        public static GetPhotonAuthenticationTokenResult GetPhotonAuthenticationToken(GetPhotonAuthenticationTokenRequest request)
        {
            // This token is a fixed text built from the caller's PlayFabId, unlike PlayFab, which
            // issues an opaque token from Photon's custom authentication setup.
            return new GetPhotonAuthenticationTokenResult { PhotonCustomAuthenticationToken = "PhotonToken-" + Session().PlayFabId };
        }
        #endregion

        #region Title and user data
        public static GetTitleDataResult GetTitleData(GetTitleDataRequest request)
        {
            return new GetTitleDataResult { Data = TitleDataFor(request.Keys) };
        }

        public static GetUserDataResult GetUserData(GetUserDataRequest request)
        {
            // The request's Keys and PlayFabId are ignored, so this always returns every data
            // record of the session's own player, unlike PlayFab, which filters by key and can
            // read another player's data.
            return new GetUserDataResult { Data = Records(Session().Data) };
        }

        public static GetUserDataResult GetUserReadOnlyData(GetUserDataRequest request)
        {
            return new GetUserDataResult { Data = Records(Session().ReadOnlyData) };
        }

        public static UpdateUserDataResult UpdateUserData(UpdateUserDataRequest request)
        {
            PlayFabAccount account = Session();
            // KeysToRemove and Permission are ignored here; a key is removed only by passing a
            // null value in Data.
            if (request.Data != null)
            {
                foreach (KeyValuePair<string, string> entry in request.Data)
                {
                    if (string.IsNullOrEmpty(entry.Key))
                    {
                        throw new PlayFabServerError(PlayFabErrorCode.InvalidParams, "Invalid input parameters: empty data key");
                    }
                }
                foreach (KeyValuePair<string, string> entry in request.Data)
                {
                    PlayFabServer.SetRecord(account.Data, entry.Key, entry.Value);
                }
            }
            PlayFabServer.Changed();
            return new UpdateUserDataResult();
        }
        #endregion

        #region Statistics and leaderboard
        public static GetPlayerStatisticsResult GetPlayerStatistics(GetPlayerStatisticsRequest request)
        {
            // The request's StatisticNames are ignored: every statistic the player holds is
            // returned, without the versions PlayFab includes.
            return new GetPlayerStatisticsResult { Statistics = StatisticsOf(Session()) };
        }

        public static UpdatePlayerStatisticsResult UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request)
        {
            if (request.Statistics == null || request.Statistics.Count == 0 || request.Statistics.Any(s => s == null || string.IsNullOrEmpty(s.StatisticName)))
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidParams, "Invalid input parameters: statistics need names");
            }

            PlayFabAccount account = Session();
            foreach (StatisticUpdate update in request.Statistics)
            {
                account.Statistics[update.StatisticName] = update.Value;
            }
            PlayFabServer.Changed();
            return new UpdatePlayerStatisticsResult();
        }

        /// <summary>
        /// The players holding the statistic, sorted by value (highest first), in a window of 10 around the caller;
        /// the caller is on the board with 0 when they hold no value yet.
        /// </summary>
        public static GetLeaderboardAroundPlayerResult GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request)
        {
            if (string.IsNullOrEmpty(request.StatisticName))
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidParams, "Invalid input parameters: StatisticName is required");
            }

            PlayFabAccount self = Session();
            string name = request.StatisticName;
            List<PlayFabAccount> ranked = PlayFabServer.Accounts
                .Where(a => a == self || a.Statistics.ContainsKey(name))
                .OrderByDescending(a => Statistic(a, name))
                .ToList();

            // The window size is fixed at 10 here; the request's MaxResultsCount and PlayFabId are
            // ignored, while PlayFab honours both.
            const int max = 10;
            int start = Math.Max(0, Math.Min(ranked.IndexOf(self) - max / 2, ranked.Count - max));
            var board = new List<PlayerLeaderboardEntry>();
            for (int i = start; i < ranked.Count && i < start + max; i++)
            {
                board.Add(new PlayerLeaderboardEntry
                {
                    PlayFabId = ranked[i].PlayFabId,
                    DisplayName = ranked[i].DisplayName,
                    StatValue = Statistic(ranked[i], name),
                    Position = i
                });
            }
            return new GetLeaderboardAroundPlayerResult { Leaderboard = board };
        }
        #endregion

        #region Virtual currency
        public static GetUserInventoryResult GetUserInventory(GetUserInventoryRequest request)
        {
            PlayFabAccount account = Session();
            var balances = new Dictionary<string, int>();
            foreach (string currency in PlayFabServer.Currencies)
            {
                balances[currency] = PlayFabServer.Balance(account, currency);
            }
            return new GetUserInventoryResult { Inventory = account.Inventory.ConvertAll(PlayFabServer.CopyItem), VirtualCurrency = balances };
        }

        public static ModifyUserVirtualCurrencyResult AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request)
        {
            return ModifyCurrency(request.VirtualCurrency, request.Amount, false);
        }

        public static ModifyUserVirtualCurrencyResult SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request)
        {
            return ModifyCurrency(request.VirtualCurrency, request.Amount, true);
        }

        /// <summary>Billing: no purchase is ever paid here, so every receipt is refused.</summary>
        public static ValidateGooglePlayPurchaseResult ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request)
        {
            throw new PlayFabServerError(PlayFabErrorCode.InvalidReceipt, "Purchase not validated: the receipt is not for a paid purchase");
        }
        #endregion

        #region Friends and cloud script
        public static GetFriendsListResult GetFriendsList(GetFriendsListRequest request)
        {
            var friends = new List<PlayFab.ClientModels.FriendInfo>();
            foreach (KeyValuePair<string, string> entry in Session().Friends)
            {
                PlayFabAccount friend = PlayFabServer.FindById(entry.Key);
                if (friend == null)
                {
                    continue;
                }
                // Each entry carries only the id, the tag and a full profile; PlayFab also fills
                // Username and TitleDisplayName, and returns a profile only when
                // ProfileConstraints ask for one.
                friends.Add(new PlayFab.ClientModels.FriendInfo
                {
                    FriendPlayFabId = friend.PlayFabId,
                    Tags = entry.Value == null ? null : new List<string> { entry.Value },
                    Profile = ProfileOf(friend)
                });
            }
            return new GetFriendsListResult { Friends = friends };
        }

        /// <summary>Adds a player to the caller's list only, untagged (tags come from the friend cloud scripts).</summary>
        public static AddFriendResult AddFriend(AddFriendRequest request)
        {
            PlayFabAccount account = Session();
            // Only FriendUsername is looked up; FriendPlayFabId, FriendEmail and
            // FriendTitleDisplayName, which PlayFab also accepts, are ignored, and the result's
            // Created flag is left unset.
            PlayFabAccount friend = PlayFabServer.FindByUsername(request.FriendUsername);
            if (friend == null)
            {
                throw new PlayFabServerError(PlayFabErrorCode.AccountNotFound, "User not found");
            }
            if (friend == account)
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidParams, "Cannot add yourself as a friend");
            }
            if (account.Friends.ContainsKey(friend.PlayFabId))
            {
                throw new PlayFabServerError(PlayFabErrorCode.UsersAlreadyFriends, "Users are already friends");
            }

            account.Friends[friend.PlayFabId] = null;
            PlayFabServer.Changed();
            return new AddFriendResult();
        }

        public static ExecuteCloudScriptResult ExecuteCloudScript(ExecuteCloudScriptRequest request)
        {
            return PlayFabCloudScript.Execute(Session(), request.FunctionName, request.FunctionParameter);
        }
        #endregion

        #region Helpers
        /// <summary>Refuses a username, password, email or display name that is malformed or taken.</summary>
        internal static void CheckNewCredentials(string username, string password, string email, string displayName)
        {
            if (string.IsNullOrEmpty(username) || username.Length < 3 || username.Length > 20 || username.Any(char.IsWhiteSpace))
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidUsername, "Username must be 3 to 20 characters without spaces");
            }
            if (PlayFabServer.FindByUsername(username) != null)
            {
                throw new PlayFabServerError(PlayFabErrorCode.UsernameNotAvailable, "Username not available");
            }
            if (string.IsNullOrEmpty(password) || password.Length < 6 || password.Length > 100)
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidPassword, "Password must be 6 to 100 characters");
            }
            if (!string.IsNullOrEmpty(email))
            {
                if (!IsEmail(email))
                {
                    throw new PlayFabServerError(PlayFabErrorCode.InvalidEmailAddress, "Email address is not valid");
                }
                if (PlayFabServer.FindByEmail(email) != null)
                {
                    throw new PlayFabServerError(PlayFabErrorCode.EmailAddressNotAvailable, "Email address not available");
                }
            }
            if (!string.IsNullOrEmpty(displayName))
            {
                if (displayName.Length < 3 || displayName.Length > 25)
                {
                    throw new PlayFabServerError(PlayFabErrorCode.InvalidParams, "Display name must be 3 to 25 characters");
                }
                if (PlayFabServer.FindByDisplayName(displayName) != null)
                {
                    throw new PlayFabServerError(PlayFabErrorCode.NameNotAvailable, "Name not available");
                }
            }
        }

        private static bool IsEmail(string email)
        {
            if (string.IsNullOrEmpty(email) || email.Any(char.IsWhiteSpace))
            {
                return false;
            }
            int at = email.IndexOf('@');
            return at > 0 && at == email.LastIndexOf('@') && email.IndexOf('.', at) > at + 1 && !email.EndsWith(".");
        }

        private static PlayFabAccount Session()
        {
            PlayFabAccount account = PlayFabServer.FindById(PlayFabServer.SessionPlayFabId);
            if (account == null)
            {
                throw new PlayFabServerError(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method", 401);
            }
            return account;
        }

        private static LoginResult LogIn(PlayFabAccount account, GetPlayerCombinedInfoRequestParams info)
        {
            PlayFabServer.SessionPlayFabId = account.PlayFabId;
            PlayFabServer.Changed();

            // Only PlayFabId and AccountInfo are filled here; PlayFab's LoginResult also carries a
            // SessionTicket, NewlyCreated and an entity token, and the payload honours every
            // requested part of InfoRequestParameters.
            return new LoginResult
            {
                PlayFabId = account.PlayFabId,
                InfoResultPayload = info == null ? null : new GetPlayerCombinedInfoResultPayload
                {
                    AccountInfo = AccountInfoOf(account, true)
                }
            };
        }

        /// <summary>The account's ids and names; the e-mail only for the player's own account.</summary>
        private static UserAccountInfo AccountInfoOf(PlayFabAccount account, bool withPrivateInfo)
        {
            return new UserAccountInfo
            {
                PlayFabId = account.PlayFabId,
                Username = account.Username,
                TitleInfo = new UserTitleInfo { DisplayName = account.DisplayName },
                PrivateInfo = withPrivateInfo ? new UserPrivateAccountInfo { Email = account.Email } : null
            };
        }

        /// <summary>A profile with id, display name and statistics (what the game's friend list asks for); a player with no
        /// statistics has none in the profile, as the service leaves an empty list out.</summary>
        private static PlayerProfileModel ProfileOf(PlayFabAccount account)
        {
            // The request's ProfileConstraints are not read: the display name and statistics are
            // always filled in, whereas PlayFab returns statistics only when the constraints show
            // them.
            var profile = new PlayerProfileModel { PlayerId = account.PlayFabId };
            profile.DisplayName = account.DisplayName;
            profile.Statistics = account.Statistics.Count == 0 ? null : account.Statistics.Select(s => new StatisticModel { Name = s.Key, Value = s.Value }).ToList();
            return profile;
        }

        private static int Statistic(PlayFabAccount account, string name)
        {
            int value;
            return account.Statistics.TryGetValue(name, out value) ? value : 0;
        }

        private static List<StatisticValue> StatisticsOf(PlayFabAccount account)
        {
            return account.Statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList();
        }

        private static Dictionary<string, string> TitleDataFor(List<string> keys)
        {
            var data = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> entry in PlayFabServer.TitleData)
            {
                // A request with Keys null throws here, unlike PlayFab, which then returns all
                // title data.
                if (keys.Contains(entry.Key))
                {
                    data[entry.Key] = entry.Value;
                }
            }
            return data;
        }

        private static Dictionary<string, UserDataRecord> Records(Dictionary<string, UserDataRecord> records)
        {
            var data = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, UserDataRecord> entry in records)
            {
                data[entry.Key] = new UserDataRecord { Value = entry.Value.Value };
            }
            return data;
        }

        private static ModifyUserVirtualCurrencyResult ModifyCurrency(string currency, int amount, bool subtract)
        {
            PlayFabAccount account = Session();
            if (Array.IndexOf(PlayFabServer.Currencies, currency) < 0)
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidVirtualCurrency, "Invalid virtual currency " + currency);
            }
            if (amount <= 0)
            {
                throw new PlayFabServerError(PlayFabErrorCode.InvalidParams, "Invalid input parameters: Amount must be positive");
            }

            int balance = PlayFabServer.Balance(account, currency);
            if (subtract && balance < amount)
            {
                throw new PlayFabServerError(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");
            }

            int change = subtract ? -amount : amount;
            account.VirtualCurrency[currency] = balance + change;
            PlayFabServer.Changed();
            // BalanceChange and PlayFabId are left unset, unlike PlayFab's result, which reports
            // both.
            return new ModifyUserVirtualCurrencyResult { VirtualCurrency = currency, Balance = balance + change };
        }
        #endregion
    }
}
