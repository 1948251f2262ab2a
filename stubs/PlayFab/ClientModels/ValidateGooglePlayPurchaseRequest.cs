// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): ValidateGooglePlayPurchaseRequest and ValidateGooglePlayPurchaseResult (billing: always answered unpaid).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson;
        public string Signature;
    }

    [Serializable]
    public partial class ValidateGooglePlayPurchaseResult
    {
    }
}
