// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): PlayFabMatchRewards, what the
// "UpdateMatchStatistics" cloud script pays for a match, as read from the title data key "MatchRewards".
namespace StandIn
{
    public partial class PlayFabMatchRewards
    {
        /// <summary>XP added on a win, on top of playerScore + assistScore.</summary>
        public int WinXP;
        /// <summary>Cash ("CA") for every match played.</summary>
        public int CashPerMatch;
        public int CashPerKill;
        public int WinCash;
        /// <summary>Weapon XP per kill (and per headshot kill) with that weapon.</summary>
        public int WeaponXPPerKill;
        public int WeaponXPPerHeadshot;
        /// <summary>Match crate id given for a win, and for any other match.</summary>
        public string WinnerCrate;
        public string MatchCrate;
        /// <summary>No crate is given while the player holds this many.</summary>
        public int MaxMatchCrates = 4;
    }
}
