// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): ModifyUserVirtualCurrencyResult (answer of adding or subtracting currency).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class ModifyUserVirtualCurrencyResult
    {
        public string VirtualCurrency;
        /// <summary>The new balance.</summary>
        public int Balance;
    }
}
