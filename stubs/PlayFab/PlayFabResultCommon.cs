// Stand-in for the PlayFab client SDK (PlayFab): PlayFabResultCommon, the base of every call's result.
using System;

namespace PlayFab
{
    [Serializable]
    public partial class PlayFabResultCommon
    {
    }
}
