// Stand-in for the PlayFab client SDK (PlayFab): PlayFabErrorCode, the error codes the stand-in title server answers.
namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        ConnectionError = 2,
        InvalidParams = 1000,
        AccountNotFound = 1001,
        InvalidUsernameOrPassword = 1003,
        InvalidEmailAddress = 1005,
        EmailAddressNotAvailable = 1006,
        InvalidUsername = 1007,
        InvalidPassword = 1008,
        UsernameNotAvailable = 1009,
        AccountAlreadyLinked = 1011,
        InvalidReceipt = 1021,
        InvalidVirtualCurrency = 1051,
        NameNotAvailable = 1058,
        InsufficientFunds = 1059,
        NotAuthenticated = 1074,
        UsersAlreadyFriends = 1183,
        CustomIdNotLinked = 1185
    }
}
