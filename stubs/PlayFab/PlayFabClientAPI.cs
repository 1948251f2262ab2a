// Stand-in for the PlayFab client SDK (PlayFab): PlayFabClientAPI. Every call is answered on a later frame
// (through StandIn.Engine.Post) by the in-process title server StandIn.PlayFabServer: the result callback on
// success, the error callback otherwise (HttpCode 0 while StandIn.PlayFabServer.Offline is set).
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using StandIn;

namespace PlayFab
{
    public static partial class PlayFabClientAPI
    {
        /// <summary>
        /// Unlike the real SDK, whose client calls all also take optional customData and
        /// extraHeaders arguments, only AddOrUpdateContactEmail and ExecuteCloudScript accept them
        /// here, so other calls that pass them will not compile.
        /// </summary>
        public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(false, () => PlayFabTitleApi.LoginWithPlayFab(request), resultCallback, errorCallback);
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(false, () => PlayFabTitleApi.LoginWithCustomID(request), resultCallback, errorCallback);
        }

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(false, () => PlayFabTitleApi.RegisterPlayFabUser(request), resultCallback, errorCallback);
        }

        public static void AddUsernamePassword(AddUsernamePasswordRequest request, Action<AddUsernamePasswordResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.AddUsernamePassword(request), resultCallback, errorCallback);
        }

        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.LinkCustomID(request), resultCallback, errorCallback);
        }

        public static void UnlinkCustomID(UnlinkCustomIDRequest request, Action<UnlinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.UnlinkCustomID(request), resultCallback, errorCallback);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetAccountInfo(request), resultCallback, errorCallback);
        }

        public static void GetPlayerProfile(GetPlayerProfileRequest request, Action<GetPlayerProfileResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetPlayerProfile(request), resultCallback, errorCallback);
        }

        /// <summary>
        /// customData and extraHeaders are ignored in this stub, whereas the real SDK hands
        /// customData back on the result's CustomData and adds extraHeaders to the HTTP request.
        /// </summary>
        public static void AddOrUpdateContactEmail(AddOrUpdateContactEmailRequest request, Action<AddOrUpdateContactEmailResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.AddOrUpdateContactEmail(request), resultCallback, errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetTitleData(request), resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetUserData(request), resultCallback, errorCallback);
        }

        public static void GetUserReadOnlyData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetUserReadOnlyData(request), resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.UpdateUserData(request), resultCallback, errorCallback);
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetPlayerStatistics(request), resultCallback, errorCallback);
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.UpdatePlayerStatistics(request), resultCallback, errorCallback);
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetLeaderboardAroundPlayer(request), resultCallback, errorCallback);
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetUserInventory(request), resultCallback, errorCallback);
        }

        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.AddUserVirtualCurrency(request), resultCallback, errorCallback);
        }

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.SubtractUserVirtualCurrency(request), resultCallback, errorCallback);
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetFriendsList(request), resultCallback, errorCallback);
        }

        public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.AddFriend(request), resultCallback, errorCallback);
        }

        /// <summary>
        /// As in AddOrUpdateContactEmail, customData and extraHeaders go unused here, and
        /// ExecuteCloudScriptResult has no CustomData field to carry customData back.
        /// </summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.ExecuteCloudScript(request), resultCallback, errorCallback);
        }

        public static void GetPhotonAuthenticationToken(GetPhotonAuthenticationTokenRequest request, Action<GetPhotonAuthenticationTokenResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.GetPhotonAuthenticationToken(request), resultCallback, errorCallback);
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServer.Answer(true, () => PlayFabTitleApi.ValidateGooglePlayPurchase(request), resultCallback, errorCallback);
        }
    }
}
