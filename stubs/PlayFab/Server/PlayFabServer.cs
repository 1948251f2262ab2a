// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): StandIn.PlayFabServer, the
// in-process stand-in of the game's PlayFab title that answers PlayFab.PlayFabClientAPI. It keeps accounts, user
// data, statistics, currency, friends and the cloud-script functions' data in memory (saved to StoreFile when the
// host names one), serves title data from Data/TitleData.json, and holds the host's controls (Offline, helpers).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;

namespace StandIn
{
    public static partial class PlayFabServer
    {
        /// <summary>Title data key: what a new account starts with (see PlayFabNewPlayer).</summary>
        public const string NewPlayerKey = "NewPlayer";
        /// <summary>Title data key: the crates' loot tables (see PlayFabLootTable).</summary>
        public const string LootTablesKey = "LootTables";
        /// <summary>Title data key: what a match pays (see PlayFabMatchRewards).</summary>
        public const string MatchRewardsKey = "MatchRewards";
        /// <summary>The title's virtual currencies: gold and cash.</summary>
        public static readonly string[] Currencies = { "GO", "CA" };

        /// <summary>While set, every call fails with HttpCode 0 (connection lost).</summary>
        public static bool Offline;

        private static PlayFabStore store = new PlayFabStore();
        private static string storeFile;
        private static Dictionary<string, string> titleData;
        internal static Random random = new Random();

        static PlayFabServer()
        {
            Engine.OnReset += ResetState;
        }

        /// <summary>The PlayFabId the game's client is logged in as (null before a login).</summary>
        public static string SessionPlayFabId { get; internal set; }

        /// <summary>
        /// File the store is kept in (null = memory only). Setting it loads the file when it exists; every change is
        /// saved to it.
        /// </summary>
        public static string StoreFile
        {
            get { return storeFile; }
            set
            {
                storeFile = value;
                if (!string.IsNullOrEmpty(storeFile) && File.Exists(storeFile))
                {
                    store = JsonConvert.DeserializeObject<PlayFabStore>(File.ReadAllText(storeFile)) ?? new PlayFabStore();
                    if (FindById(SessionPlayFabId) == null)
                    {
                        SessionPlayFabId = null;
                    }
                }
            }
        }

        #region Host helpers
        public static string GetTitleData(string key)
        {
            string value;
            return TitleData.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>Sets one title data value (null removes the key) until the next reset.</summary>
        public static void SetTitleData(string key, string value)
        {
            if (value == null)
            {
                TitleData.Remove(key);
            }
            else
            {
                TitleData[key] = value;
            }
        }

        /// <summary>
        /// Registers a username/password account as the game's registration does (display name = username unless
        /// given) and returns its PlayFabId. Throws InvalidOperationException when a name is taken or malformed.
        /// </summary>
        public static string CreateAccount(string username, string password, string displayName = null, string email = null)
        {
            displayName = displayName ?? username;
            try
            {
                PlayFabTitleApi.CheckNewCredentials(username, password, email, displayName);
            }
            catch (PlayFabServerError e)
            {
                throw new InvalidOperationException(e.Message);
            }

            PlayFabAccount account = NewAccount();
            account.Username = username;
            account.Password = password;
            account.Email = string.IsNullOrEmpty(email) ? null : email;
            account.DisplayName = string.IsNullOrEmpty(displayName) ? null : displayName;
            Changed();
            return account.PlayFabId;
        }

        /// <summary>The account with this username, or null.</summary>
        public static PlayFabAccount GetAccount(string username)
        {
            return FindByUsername(username);
        }

        /// <summary>The account with this PlayFabId, or null.</summary>
        public static PlayFabAccount GetAccountById(string playFabId)
        {
            return FindById(playFabId);
        }

        public static List<PlayFabAccount> Accounts
        {
            get { return new List<PlayFabAccount>(store.Accounts); }
        }

        public static int GetBalance(string playFabId, string currency)
        {
            return Balance(Require(playFabId), currency);
        }

        public static void SetBalance(string playFabId, string currency, int amount)
        {
            Require(playFabId).VirtualCurrency[currency] = amount;
            Changed();
        }

        /// <summary>A user data value, or null.</summary>
        public static string GetUserData(string playFabId, string key)
        {
            UserDataRecord record;
            return Require(playFabId).Data.TryGetValue(key, out record) ? record.Value : null;
        }

        public static void SetUserData(string playFabId, string key, string value)
        {
            SetRecord(Require(playFabId).Data, key, value);
            Changed();
        }

        /// <summary>A read-only user data value (e.g. "MatchCrate"), or null.</summary>
        public static string GetReadOnlyData(string playFabId, string key)
        {
            UserDataRecord record;
            return Require(playFabId).ReadOnlyData.TryGetValue(key, out record) ? record.Value : null;
        }

        public static void SetReadOnlyData(string playFabId, string key, string value)
        {
            SetRecord(Require(playFabId).ReadOnlyData, key, value);
            Changed();
        }

        /// <summary>A statistic's value (0 when the player has none).</summary>
        public static int GetStatistic(string playFabId, string statisticName)
        {
            int value;
            return Require(playFabId).Statistics.TryGetValue(statisticName, out value) ? value : 0;
        }

        public static void SetStatistic(string playFabId, string statisticName, int value)
        {
            Require(playFabId).Statistics[statisticName] = value;
            Changed();
        }

        /// <summary>Copies of the player's inventory items.</summary>
        public static List<ItemInstance> GetInventory(string playFabId)
        {
            return Require(playFabId).Inventory.ConvertAll(CopyItem);
        }

        /// <summary>Grants an item (e.g. a "WEAPON" with CustomData {"XP": "0"}); returns its ItemInstanceId.</summary>
        public static string GrantItem(string playFabId, string itemId, string itemClass, Dictionary<string, string> customData = null)
        {
            ItemInstance item = AddItem(Require(playFabId), itemId, itemClass, customData);
            Changed();
            return item.ItemInstanceId;
        }

        /// <summary>The tag the first player holds on the second ("Friend", "Pending", "Requested"), or null.</summary>
        public static string GetFriendTag(string playFabId, string friendPlayFabId)
        {
            string tag;
            return Require(playFabId).Friends.TryGetValue(friendPlayFabId, out tag) ? tag : null;
        }

        /// <summary>Runs a cloud-script function at once as the given player (another player's side in a test).</summary>
        public static ExecuteCloudScriptResult ExecuteCloudScriptAs(string playFabId, string functionName, object functionParameter = null)
        {
            return PlayFabCloudScript.Execute(Require(playFabId), functionName, functionParameter);
        }
        #endregion

        #region Store
        internal static Dictionary<string, string> TitleData
        {
            get
            {
                if (titleData == null)
                {
                    titleData = LoadTitleData();
                }
                return titleData;
            }
        }

        private static Dictionary<string, string> LoadTitleData()
        {
            var data = new Dictionary<string, string>();
            string path = Path.Combine(AppContext.BaseDirectory, "Data", "TitleData.json");
            if (!File.Exists(path))
            {
                return data;
            }

            foreach (KeyValuePair<string, JToken> entry in JObject.Parse(File.ReadAllText(path)))
            {
                data[entry.Key] = entry.Value.Type == JTokenType.String ? (string)entry.Value : entry.Value.ToString(Formatting.None);
            }
            return data;
        }

        /// <summary>Saves the store to StoreFile, when one is named.</summary>
        internal static void Changed()
        {
            if (!string.IsNullOrEmpty(storeFile))
            {
                File.WriteAllText(storeFile, JsonConvert.SerializeObject(store, Formatting.Indented));
            }
        }

        internal static PlayFabAccount NewAccount()
        {
            var account = new PlayFabAccount
            {
                PlayFabId = (0x5EED000000000000L + store.NextId).ToString("X16")
            };
            store.NextId++;

            string json = GetTitleData(NewPlayerKey);
            PlayFabNewPlayer newPlayer = string.IsNullOrEmpty(json) ? new PlayFabNewPlayer() : JsonConvert.DeserializeObject<PlayFabNewPlayer>(json);
            foreach (string currency in Currencies)
            {
                int amount;
                account.VirtualCurrency[currency] = newPlayer.VirtualCurrency != null && newPlayer.VirtualCurrency.TryGetValue(currency, out amount) ? amount : 0;
            }
            if (newPlayer.Inventory != null)
            {
                foreach (ItemInstance item in newPlayer.Inventory)
                {
                    AddItem(account, item.ItemId, item.ItemClass, item.CustomData);
                }
            }

            store.Accounts.Add(account);
            return account;
        }

        /// <summary>Grants an item with a new instance id; returns it.</summary>
        internal static ItemInstance AddItem(PlayFabAccount account, string itemId, string itemClass, Dictionary<string, string> customData)
        {
            var item = new ItemInstance
            {
                ItemId = itemId,
                ItemInstanceId = (0x17E3000000000000L + store.NextItemId).ToString("X16"),
                ItemClass = itemClass,
                CustomData = customData == null ? new Dictionary<string, string>() : new Dictionary<string, string>(customData)
            };
            store.NextItemId++;
            account.Inventory.Add(item);
            return item;
        }

        internal static ItemInstance CopyItem(ItemInstance item)
        {
            return new ItemInstance
            {
                ItemId = item.ItemId,
                ItemInstanceId = item.ItemInstanceId,
                ItemClass = item.ItemClass,
                CustomData = item.CustomData == null ? null : new Dictionary<string, string>(item.CustomData)
            };
        }

        internal static PlayFabAccount FindById(string playFabId)
        {
            if (string.IsNullOrEmpty(playFabId))
            {
                return null;
            }
            return store.Accounts.Find(a => a.PlayFabId == playFabId);
        }

        internal static PlayFabAccount FindByUsername(string username)
        {
            if (string.IsNullOrEmpty(username))
            {
                return null;
            }
            return store.Accounts.Find(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase));
        }

        internal static PlayFabAccount FindByEmail(string email)
        {
            return store.Accounts.Find(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        internal static PlayFabAccount FindByDisplayName(string displayName)
        {
            return store.Accounts.Find(a => string.Equals(a.DisplayName, displayName, StringComparison.OrdinalIgnoreCase));
        }

        internal static PlayFabAccount FindByCustomId(string customId)
        {
            return store.Accounts.Find(a => a.CustomIds.Contains(customId));
        }

        internal static int Balance(PlayFabAccount account, string currency)
        {
            int balance;
            return account.VirtualCurrency.TryGetValue(currency, out balance) ? balance : 0;
        }

        internal static void SetRecord(Dictionary<string, UserDataRecord> records, string key, string value)
        {
            if (value == null)
            {
                records.Remove(key);
                return;
            }
            records[key] = new UserDataRecord { Value = value };
        }

        private static PlayFabAccount Require(string playFabId)
        {
            PlayFabAccount account = FindById(playFabId);
            if (account == null)
            {
                throw new ArgumentException("No PlayFab account " + playFabId);
            }
            return account;
        }
        #endregion

        /// <summary>
        /// Answers a client call on a later frame: the error callback when offline, when a session is needed and
        /// missing, or when the handler refuses; otherwise the result callback with the handler's result.
        /// </summary>
        internal static void Answer<T>(bool needsSession, Func<T> handler, Action<T> resultCallback, Action<PlayFabError> errorCallback)
        {
            Engine.Post(() =>
            {
                T result = default(T);
                PlayFabError error = null;
                try
                {
                    if (Offline)
                    {
                        throw new PlayFabServerError(PlayFabErrorCode.ConnectionError, "Cannot reach the PlayFab server: the connection is lost", 0);
                    }
                    if (needsSession && FindById(SessionPlayFabId) == null)
                    {
                        throw new PlayFabServerError(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method", 401);
                    }
                    result = handler();
                }
                catch (PlayFabServerError e)
                {
                    error = e.Error;
                }

                if (error != null)
                {
                    if (errorCallback != null)
                    {
                        errorCallback(error);
                    }
                }
                else if (resultCallback != null)
                {
                    resultCallback(result);
                }
            });
        }

        private static void ResetState()
        {
            store = new PlayFabStore();
            storeFile = null;
            titleData = null;
            SessionPlayFabId = null;
            Offline = false;
            random = new Random();
        }
    }
}
