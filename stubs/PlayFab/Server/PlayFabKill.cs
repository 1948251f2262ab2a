// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): PlayFabKill, one kill recorded
// by the "RegisterKill" cloud script.
using System;

namespace StandIn
{
    public partial class PlayFabKill
    {
        public string KillerPlayFabId;
        public string VictimPlayFabId;
        public bool HeadShot;
        public DateTime Time;
    }
}
