// Stand-in for the PlayFab client SDK (PlayFab): PlayFabRequestCommon, the base of every call's request.
using System;

namespace PlayFab
{
    [Serializable]
    public partial class PlayFabRequestCommon
    {
    }
}
