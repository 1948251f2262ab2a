// Stand-in for Photon PUN classic: RoomOptions.
using ExitGames.Client.Photon;

public partial class RoomOptions
{
    public byte MaxPlayers;
    public bool IsVisible = true;
    public bool IsOpen = true;
    /// <summary>
    /// Defaults to false here; PUN's defaults to true.
    /// </summary>
    public bool CleanupCacheOnLeave;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby = new string[0];
}
