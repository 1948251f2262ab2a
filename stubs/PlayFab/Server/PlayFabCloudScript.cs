// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): PlayFabCloudScript, the
// cloud-script functions the game calls by name through ExecuteCloudScript, each doing its work on the stand-in
// title's store. A function's return value becomes FunctionResult (a PlayFab.Json.JsonObject); an unknown name,
// bad input or a refusal sets the result's Error instead.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace StandIn
{
    internal static partial class PlayFabCloudScript
    {
        // User.FriendState tags: the sender of a request holds the receiver as Pending, the receiver holds the
        // sender as Requested; an accepted request makes both Friend.
        private const string Friend = "Friend";
        private const string Pending = "Pending";
        private const string Requested = "Requested";

        // LootBoxItem.ErrorType values.
        private const int LootNone = 0;
        private const int LootNotFound = 1;
        private const int LootInsufficientFunds = 2;

        // PurchaseObject.ErrorType values (UnlockCharacter).
        private const int PurchaseNone = 0;
        private const int PurchaseNotFound = 1;
        private const int PurchaseInsufficientLevel = 2;
        private const int PurchaseInsufficientFunds = 3;

        // Character points a character needs before it can be bought (the game's rule, CharacterManager.PointsToUnlock).
        private const int CharacterPointsToUnlock = 1000;

        private const string MatchCrateKey = "MatchCrate";
        private const string CharacterTitleDataKey = "CharacterTitleData";
        private const string WeaponClass = "WEAPON";
        private const string CharacterClass = "CHARACTER";

        /// <summary>Bad input or title data, or a refusal: answered in ExecuteCloudScriptResult.Error.</summary>
        private partial class ScriptError : Exception
        {
            public ScriptError(string message) : base(message)
            {
            }
        }

        public static ExecuteCloudScriptResult Execute(PlayFabAccount caller, string functionName, object functionParameter)
        {
            // The result here carries only FunctionResult or Error, unlike the PlayFab service,
            // which also fills fields such as FunctionName, Logs and ExecutionTimeSeconds; those
            // stay unset in this stub.
            var result = new ExecuteCloudScriptResult();

            Func<PlayFabAccount, JObject, JObject> function = Find(functionName);
            if (function == null)
            {
                result.Error = new ScriptExecutionError { Error = "CloudScriptNotFound", Message = "No function named " + functionName };
                return result;
            }

            try
            {
                JObject args = ToArguments(functionParameter);
                JObject value = function(caller, args);
                result.FunctionResult = value == null ? null : new JsonObject(value);
                PlayFabServer.Changed();
            }
            catch (ScriptError e)
            {
                // Only a ScriptError becomes the result's Error here, and it has no StackTrace.
                // Any other exception thrown inside a function leaves Execute as an exception,
                // unlike the PlayFab service, which reports a failed script in the result's Error.
                // Changes a function made to the account before it threw stay in place in either
                // case.
                result.Error = new ScriptExecutionError { Error = "JavascriptException", Message = e.Message };
            }
            return result;
        }

        private static Func<PlayFabAccount, JObject, JObject> Find(string functionName)
        {
            switch (functionName)
            {
                case "UpdateMatchStatistics":
                    return UpdateMatchStatistics;
                case "OpenMatchCrate":
                    return OpenMatchCrate;
                case "PurchaseLootBox":
                    return PurchaseLootBox;
                case "SendFriendRequest":
                    return SendFriendRequest;
                case "AcceptFriendRequest":
                    return AcceptFriendRequest;
                case "RemoveFriend":
                    return (caller, args) => RemoveFriend(caller, RequiredString(args, "PlayFabId"));
                case "RemoveUserFriend":
                    return (caller, args) => RemoveFriend(caller, RequiredString(args, "playfabid"));
                case "RegisterKill":
                    return RegisterKill;
                case "UnlockCharacter":
                    return UnlockCharacter;
                default:
                    return null;
            }
        }

        #region Match
        /// <summary>
        /// args {data: JSON text of _PlayerMatchStatData_, primaryUID, secondaryUID (the weapons' ItemInstanceIds)}.
        /// Adds the match to the player's statistics (XP += playerScore + assistScore (+ WinXP), KILLS, DEATH, ASSIST,
        /// HEADSHOTS, GAMES += 1), the weapons' XP (item CustomData "XP"), the cash reward and a match crate; returns
        /// StatsUpdateData.
        /// </summary>
        private static JObject UpdateMatchStatistics(PlayFabAccount caller, JObject args)
        {
            JObject match;
            try
            {
                match = JObject.Parse(RequiredString(args, "data"));
            }
            catch (JsonException)
            {
                throw new ScriptError("data is not a JSON object of match statistics");
            }

            int killCount = MatchValue(match, "killCount");
            int assist = MatchValue(match, "assist");
            int assistScore = MatchValue(match, "assistScore");
            int deathCount = MatchValue(match, "deathCount");
            int playerScore = MatchValue(match, "playerScore");
            int pKillCount = MatchValue(match, "pKillCount");
            int pHeadShotCount = MatchValue(match, "pHeadShotCount");
            int sKillCount = MatchValue(match, "sKillCount");
            int sHeadShotCount = MatchValue(match, "sHeadShotCount");
            bool won = MatchValue(match, "WinFlag") == 1;
            ItemInstance primaryWeapon = WeaponItem(caller, OptionalString(args, "primaryUID"));
            ItemInstance secondaryWeapon = WeaponItem(caller, OptionalString(args, "secondaryUID"));
            PlayFabMatchRewards rewards = ReadTitleData<PlayFabMatchRewards>(PlayFabServer.MatchRewardsKey);

            AddStatistic(caller, "XP", playerScore + assistScore + (won ? rewards.WinXP : 0));
            AddStatistic(caller, "KILLS", killCount);
            AddStatistic(caller, "DEATH", deathCount);
            AddStatistic(caller, "ASSIST", assist);
            AddStatistic(caller, "HEADSHOTS", pHeadShotCount + sHeadShotCount);
            AddStatistic(caller, "GAMES", 1);

            int primaryWeaponXP = AddWeaponXP(primaryWeapon, pKillCount * rewards.WeaponXPPerKill + pHeadShotCount * rewards.WeaponXPPerHeadshot);
            int secondaryWeaponXP = AddWeaponXP(secondaryWeapon, sKillCount * rewards.WeaponXPPerKill + sHeadShotCount * rewards.WeaponXPPerHeadshot);

            int cash = PlayFabServer.Balance(caller, "CA") + rewards.CashPerMatch + rewards.CashPerKill * killCount + (won ? rewards.WinCash : 0);
            caller.VirtualCurrency["CA"] = cash;

            string crateType = won ? rewards.WinnerCrate : rewards.MatchCrate;
            List<string> crates = ReadCrates(caller);
            if (!string.IsNullOrEmpty(crateType) && crates.Count < rewards.MaxMatchCrates)
            {
                crates.Add(crateType);
                WriteCrates(caller, crates);
            }
            else
            {
                crateType = string.Empty;
            }

            var statistics = new JArray();
            foreach (KeyValuePair<string, int> statistic in caller.Statistics)
            {
                statistics.Add(new JObject { { "StatisticName", statistic.Key }, { "Value", statistic.Value } });
            }

            return new JObject
            {
                { "Error", LootNone },
                { "ErrorMessage", string.Empty },
                { "Result", new JObject
                    {
                        { "playerStatistics", new JObject { { "Statistics", statistics } } },
                        { "primaryWeaponXP", primaryWeaponXP },
                        { "secondaryWeaponXP", secondaryWeaponXP },
                        { "CrateType", crateType }
                    }
                },
                { "Balance", cash }
            };
        }

        /// <summary>args {_killerPlayfabId, _victimPlayfabId}: both must be players of the title.</summary>
        private static JObject RegisterKill(PlayFabAccount caller, JObject args)
        {
            string killer = RequiredString(args, "_killerPlayfabId");
            string victim = RequiredString(args, "_victimPlayfabId");
            if (PlayFabServer.FindById(killer) == null || PlayFabServer.FindById(victim) == null)
            {
                throw new ScriptError("Unknown player in kill " + killer + " -> " + victim);
            }
            return null;
        }
        #endregion

        #region Crates
        /// <summary>args {id}: opens one of the player's match crates (read-only data "MatchCrate"); returns LootBoxItem.</summary>
        private static JObject OpenMatchCrate(PlayFabAccount caller, JObject args)
        {
            string id = RequiredString(args, "id");
            List<string> crates = ReadCrates(caller);
            if (!crates.Contains(id))
            {
                return LootError(caller, LootNotFound, "No match crate " + id + " to open");
            }

            PlayFabLootTable table;
            if (!LootTables().TryGetValue(id, out table))
            {
                return LootError(caller, LootNotFound, "No loot table for crate " + id);
            }

            crates.Remove(id);
            WriteCrates(caller, crates);
            return Deal(caller, id, table);
        }

        /// <summary>args {id: UserManager.LootBox name}: charges the crate's gold price and deals it; returns LootBoxItem.</summary>
        private static JObject PurchaseLootBox(PlayFabAccount caller, JObject args)
        {
            string id = RequiredString(args, "id");
            PlayFabLootTable table;
            if (!LootTables().TryGetValue(id, out table) || table.Price <= 0)
            {
                return LootError(caller, LootNotFound, "Crate " + id + " is not for sale");
            }

            int gold = PlayFabServer.Balance(caller, "GO");
            if (gold < table.Price)
            {
                return LootError(caller, LootInsufficientFunds, "Not enough gold");
            }

            caller.VirtualCurrency["GO"] = gold - table.Price;
            return Deal(caller, id, table);
        }

        /// <summary>
        /// Deals the table's cards: cash cards credit cash, other cards add character points to that character's item.
        /// Balance.cash is the cash before the cards (the client adds each cash card as it is flipped); Balance.gold
        /// is the gold after any price was charged.
        /// </summary>
        private static JObject Deal(PlayFabAccount caller, string id, PlayFabLootTable table)
        {
            int totalWeight = table.Items == null ? 0 : table.Items.Sum(i => Math.Max(0, i.Weight));
            if (totalWeight <= 0 || table.Cards <= 0)
            {
                throw new ScriptError("Loot table " + id + " has nothing to deal");
            }

            int cashBefore = PlayFabServer.Balance(caller, "CA");
            int cash = 0;
            var items = new JArray();
            for (int card = 0; card < table.Cards; card++)
            {
                int pick = PlayFabServer.random.Next(totalWeight);
                PlayFabLootEntry entry = table.Items.First(i =>
                {
                    pick -= Math.Max(0, i.Weight);
                    return pick < 0;
                });

                int amount = PlayFabServer.random.Next(entry.Min, Math.Max(entry.Min, entry.Max) + 1);
                if (entry.ID == "CASH")
                {
                    cash += amount;
                }
                else
                {
                    ItemInstance character = CharacterItem(caller, entry.ID);
                    character.CustomData["CharacterPoint"] = (CustomInt(character, "CharacterPoint") + amount).ToString();
                }
                items.Add(new JObject
                {
                    { "ID", entry.ID },
                    { "ItemInstanceId", Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() },
                    { "Amount", amount }
                });
            }

            caller.VirtualCurrency["CA"] = cashBefore + cash;
            return LootResult(LootNone, string.Empty, items, cashBefore, PlayFabServer.Balance(caller, "GO"));
        }

        private static JObject LootError(PlayFabAccount caller, int error, string message)
        {
            return LootResult(error, message, new JArray(), PlayFabServer.Balance(caller, "CA"), PlayFabServer.Balance(caller, "GO"));
        }

        private static JObject LootResult(int error, string message, JArray items, int cash, int gold)
        {
            return new JObject
            {
                { "Error", error },
                { "ErrorMessage", message },
                { "Result", items },
                { "Balance", new JObject { { "cash", cash }, { "gold", gold } } }
            };
        }

        private static Dictionary<string, PlayFabLootTable> LootTables()
        {
            return ReadTitleData<Dictionary<string, PlayFabLootTable>>(PlayFabServer.LootTablesKey);
        }

        /// <summary>The player's match crates, read-only data "MatchCrate" = {"crates":[...]}.</summary>
        private static List<string> ReadCrates(PlayFabAccount account)
        {
            UserDataRecord record;
            if (!account.ReadOnlyData.TryGetValue(MatchCrateKey, out record) || string.IsNullOrEmpty(record.Value))
            {
                return new List<string>();
            }
            JToken crates = JObject.Parse(record.Value)["crates"];
            return crates == null ? new List<string>() : crates.ToObject<List<string>>();
        }

        private static void WriteCrates(PlayFabAccount account, List<string> crates)
        {
            string value = new JObject { { "crates", new JArray(crates.ToArray()) } }.ToString(Formatting.None);
            PlayFabServer.SetRecord(account.ReadOnlyData, MatchCrateKey, value);
        }
        #endregion

        #region Characters
        /// <summary>
        /// args {id: character id, cost}: buys a character holding enough points for its cash cost, as the title data
        /// "CharacterTitleData" prices it; returns PurchaseObject {Error, ErrorMessage, Result: the item, Balance: cash}.
        /// </summary>
        private static JObject UnlockCharacter(PlayFabAccount caller, JObject args)
        {
            string id = RequiredString(args, "id");
            int cash = PlayFabServer.Balance(caller, "CA");
            int? cost = CharacterCost(id);
            ItemInstance owned = caller.Inventory.Find(i => i.ItemId == id && i.ItemClass == CharacterClass);
            if (cost == null || (owned != null && owned.CustomData != null && owned.CustomData.ContainsKey("Unlocked") && owned.CustomData["Unlocked"] == "true"))
            {
                return PurchaseResult(PurchaseNotFound, "Character " + id + " cannot be bought", null, cash);
            }
            if (owned == null || CustomInt(owned, "CharacterPoint") < CharacterPointsToUnlock)
            {
                return PurchaseResult(PurchaseInsufficientLevel, "Not enough character points", null, cash);
            }
            if (cash < cost.Value)
            {
                return PurchaseResult(PurchaseInsufficientFunds, "Not enough cash", null, cash);
            }

            ItemInstance item = CharacterItem(caller, id);
            item.CustomData["Unlocked"] = "true";
            caller.VirtualCurrency["CA"] = cash - cost.Value;
            return PurchaseResult(PurchaseNone, string.Empty, item, cash - cost.Value);
        }

        /// <summary>The cost of a character variation in the title data "CharacterTitleData"; null if not listed.</summary>
        private static int? CharacterCost(string characterId)
        {
            string json = PlayFabServer.GetTitleData(CharacterTitleDataKey);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                foreach (JToken set in JObject.Parse(json)["characterSets"] ?? new JArray())
                {
                    foreach (JToken variation in set["variations"] ?? new JArray())
                    {
                        if ((string)variation["ID"] == characterId)
                        {
                            return (int?)variation["cost"] ?? 0;
                        }
                    }
                }
            }
            catch (JsonException)
            {
                throw new ScriptError("Title data " + CharacterTitleDataKey + " is malformed");
            }
            return null;
        }

        private static JObject PurchaseResult(int error, string message, ItemInstance item, int balance)
        {
            return new JObject
            {
                { "Error", error },
                { "ErrorMessage", message },
                { "Result", item == null ? null : JObject.FromObject(item) },
                { "Balance", balance }
            };
        }
        #endregion

        #region Friends
        /// <summary>args {PlayFabId}: the caller holds the other as Pending, the other holds the caller as Requested.</summary>
        private static JObject SendFriendRequest(PlayFabAccount caller, JObject args)
        {
            PlayFabAccount other = FriendTarget(caller, RequiredString(args, "PlayFabId"));
            string tag;
            if (caller.Friends.TryGetValue(other.PlayFabId, out tag) && tag != null)
            {
                throw new ScriptError(tag == Friend ? "Already friends with " + other.PlayFabId : "A friend request with " + other.PlayFabId + " is already open");
            }

            caller.Friends[other.PlayFabId] = Pending;
            other.Friends[caller.PlayFabId] = Requested;
            return null;
        }

        /// <summary>args {PlayFabId}: accepts the other's request; both hold each other as Friend.</summary>
        private static JObject AcceptFriendRequest(PlayFabAccount caller, JObject args)
        {
            PlayFabAccount other = FriendTarget(caller, RequiredString(args, "PlayFabId"));
            string tag;
            if (!caller.Friends.TryGetValue(other.PlayFabId, out tag) || tag != Requested)
            {
                throw new ScriptError("No friend request from " + other.PlayFabId);
            }

            caller.Friends[other.PlayFabId] = Friend;
            other.Friends[caller.PlayFabId] = Friend;
            return null;
        }

        /// <summary>Removes the friendship (or open request) from both players.</summary>
        private static JObject RemoveFriend(PlayFabAccount caller, string playFabId)
        {
            PlayFabAccount other = FriendTarget(caller, playFabId);
            bool removed = caller.Friends.Remove(other.PlayFabId);
            removed = other.Friends.Remove(caller.PlayFabId) || removed;
            if (!removed)
            {
                throw new ScriptError("Not friends with " + other.PlayFabId);
            }
            return null;
        }

        private static PlayFabAccount FriendTarget(PlayFabAccount caller, string playFabId)
        {
            PlayFabAccount other = PlayFabServer.FindById(playFabId);
            if (other == null)
            {
                throw new ScriptError("User not found: " + playFabId);
            }
            if (other == caller)
            {
                throw new ScriptError("Cannot befriend yourself");
            }
            return other;
        }
        #endregion

        #region Helpers
        private static JObject ToArguments(object functionParameter)
        {
            if (functionParameter == null)
            {
                return new JObject();
            }
            try
            {
                JToken token = functionParameter as JToken ?? JToken.FromObject(functionParameter);
                JObject args = token as JObject;
                if (args == null)
                {
                    throw new ScriptError("FunctionParameter must be an object");
                }
                return args;
            }
            catch (JsonException)
            {
                throw new ScriptError("FunctionParameter cannot be read as JSON");
            }
        }

        private static string RequiredString(JObject args, string name)
        {
            string value = OptionalString(args, name);
            if (string.IsNullOrEmpty(value))
            {
                throw new ScriptError("Missing parameter " + name);
            }
            return value;
        }

        private static string OptionalString(JObject args, string name)
        {
            JToken token = args[name];
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            if (token.Type != JTokenType.String)
            {
                throw new ScriptError("Parameter " + name + " must be a string");
            }
            return (string)token;
        }

        private static int MatchValue(JObject match, string name)
        {
            JToken token = match[name];
            if (token == null)
            {
                return 0;
            }
            if (token.Type != JTokenType.Integer || (long)token < 0 || (long)token > int.MaxValue)
            {
                throw new ScriptError("Match statistic " + name + " must be a whole number of at least 0");
            }
            return (int)token;
        }

        private static T ReadTitleData<T>(string key) where T : class
        {
            string json = PlayFabServer.GetTitleData(key);
            T value = null;
            try
            {
                value = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
            }
            if (value == null)
            {
                throw new ScriptError("Title data " + key + " is missing or malformed");
            }
            return value;
        }

        private static void AddStatistic(PlayFabAccount account, string name, int amount)
        {
            int value;
            account.Statistics.TryGetValue(name, out value);
            account.Statistics[name] = value + amount;
        }

        /// <summary>The player's weapon item with this instance id; null for none (empty id).</summary>
        private static ItemInstance WeaponItem(PlayFabAccount account, string itemInstanceId)
        {
            if (string.IsNullOrEmpty(itemInstanceId))
            {
                return null;
            }
            ItemInstance item = account.Inventory.Find(i => i.ItemInstanceId == itemInstanceId && i.ItemClass == WeaponClass);
            if (item == null)
            {
                throw new ScriptError("No weapon item " + itemInstanceId);
            }
            return item;
        }

        private static int AddWeaponXP(ItemInstance weapon, int amount)
        {
            if (weapon == null)
            {
                return 0;
            }
            int xp = CustomInt(weapon, "XP") + amount;
            weapon.CustomData["XP"] = xp.ToString();
            return xp;
        }

        private static int CustomInt(ItemInstance item, string key)
        {
            string text;
            int value = 0;
            if (item.CustomData != null && item.CustomData.TryGetValue(key, out text))
            {
                int.TryParse(text, out value);
            }
            return value;
        }

        /// <summary>The player's character item (created locked with 0 points when missing).</summary>
        private static ItemInstance CharacterItem(PlayFabAccount account, string characterId)
        {
            ItemInstance item = account.Inventory.Find(i => i.ItemId == characterId && i.ItemClass == CharacterClass);
            if (item == null)
            {
                item = PlayFabServer.AddItem(account, characterId, CharacterClass, new Dictionary<string, string> { { "Unlocked", "false" }, { "CharacterPoint", "0" } });
            }
            if (item.CustomData == null)
            {
                item.CustomData = new Dictionary<string, string>();
            }
            return item;
        }
        #endregion
    }
}
