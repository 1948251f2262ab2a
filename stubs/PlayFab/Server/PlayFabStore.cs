// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): PlayFabStore, everything the
// stand-in title keeps (saved as JSON to StandIn.PlayFabServer.StoreFile).
using System.Collections.Generic;

namespace StandIn
{
    internal partial class PlayFabStore
    {
        public List<PlayFabAccount> Accounts = new List<PlayFabAccount>();
        public long NextId = 1;
        public long NextItemId = 1;
    }
}
