// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): PlayFabNewPlayer, what a new
// account starts with, as read from the title data key "NewPlayer".
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace StandIn
{
    public partial class PlayFabNewPlayer
    {
        /// <summary>Starting balances, e.g. {"GO": 50, "CA": 1000}.</summary>
        public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int>();
        /// <summary>Starting items: ItemId, ItemClass and CustomData of each (the instance id is made per account).</summary>
        public List<ItemInstance> Inventory = new List<ItemInstance>();
    }
}
