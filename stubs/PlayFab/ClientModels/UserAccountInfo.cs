// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): UserAccountInfo, UserTitleInfo and UserPrivateAccountInfo.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class UserAccountInfo
    {
        /// <summary>
        /// The real class also has Created, FacebookInfo and more, absent here.
        /// </summary>
        public string PlayFabId;
        public string Username;
        public UserTitleInfo TitleInfo;
        public UserPrivateAccountInfo PrivateInfo;
    }

    [Serializable]
    public partial class UserTitleInfo
    {
        public string DisplayName;
    }

    [Serializable]
    public partial class UserPrivateAccountInfo
    {
        public string Email;
    }
}
