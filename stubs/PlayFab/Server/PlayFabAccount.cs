// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): PlayFabAccount, one player
// account in the stand-in title's store (StandIn.PlayFabServer).
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace StandIn
{
    public partial class PlayFabAccount
    {
        public string PlayFabId;
        /// <summary>Null for an account made by a custom-id (device) login until AddUsernamePassword.</summary>
        public string Username;
        public string Password;
        /// <summary>The account's email: given at registration or by AddOrUpdateContactEmail.</summary>
        public string Email;
        public string DisplayName;
        public List<string> CustomIds = new List<string>();
        public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
        public Dictionary<string, UserDataRecord> ReadOnlyData = new Dictionary<string, UserDataRecord>();
        /// <summary>Statistic name → value.</summary>
        public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        /// <summary>Currency code (GO, CA) → balance.</summary>
        public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
        /// <summary>Friend's PlayFabId → tag ("Friend", "Pending", "Requested"; null when untagged).</summary>
        public Dictionary<string, string> Friends = new Dictionary<string, string>();
        /// <summary>
        /// Inventory items: class "WEAPON" (ItemId = weapon id, CustomData "XP") and "CHARACTER" (ItemId = character
        /// id, CustomData "Unlocked" = "true"/"false" and "CharacterPoint").
        /// </summary>
        public List<ItemInstance> Inventory = new List<ItemInstance>();
    }
}
