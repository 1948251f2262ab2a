// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): GetUserInventoryRequest, GetUserInventoryResult and ItemInstance.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class GetUserInventoryRequest
    {
    }

    [Serializable]
    public partial class GetUserInventoryResult
    {
        public List<ItemInstance> Inventory;
        public Dictionary<string, int> VirtualCurrency;
    }

    [Serializable]
    public partial class ItemInstance
    {
        /// <summary>
        /// Real ItemInstance has more fields, such as RemainingUses, absent here.
        /// </summary>
        public string ItemId;
        public string ItemInstanceId;
        public string ItemClass;
        public Dictionary<string, string> CustomData;
    }
}
