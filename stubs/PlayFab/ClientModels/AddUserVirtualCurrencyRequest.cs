// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): AddUserVirtualCurrencyRequest.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class AddUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }
}
