// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): UserDataRecord and UserDataPermission.
using System;

namespace PlayFab.ClientModels
{
    public enum UserDataPermission
    {
        Public
    }

    [Serializable]
    public partial class UserDataRecord
    {
        public string Value;
    }
}
