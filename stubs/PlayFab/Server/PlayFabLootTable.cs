// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): PlayFabLootTable and
// PlayFabLootEntry, one crate's loot table as read from the title data key "LootTables"
// ({ "<crate id>": PlayFabLootTable, ... }).
using System.Collections.Generic;

namespace StandIn
{
    public partial class PlayFabLootTable
    {
        /// <summary>Gold ("GO") the PurchaseLootBox script charges; 0 = not for sale (a match crate).</summary>
        public int Price;
        /// <summary>How many loot items one crate deals.</summary>
        public int Cards = 4;
        public List<PlayFabLootEntry> Items = new List<PlayFabLootEntry>();
    }

    public partial class PlayFabLootEntry
    {
        /// <summary>"CASH" for cash, otherwise a character set id (character points).</summary>
        public string ID;
        /// <summary>The amount dealt lies in Min..Max (both included).</summary>
        public int Min;
        public int Max;
        /// <summary>Relative chance of this entry for each card.</summary>
        public int Weight = 1;
    }
}
