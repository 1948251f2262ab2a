// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): SubtractUserVirtualCurrencyRequest.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class SubtractUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }
}
