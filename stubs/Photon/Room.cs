// Stand-in for Photon PUN classic: Room, a room of the stand-in cloud.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using StandIn;

public partial class Room : RoomInfo
{
    internal readonly SortedDictionary<int, PhotonPlayer> players = new SortedDictionary<int, PhotonPlayer>();
    internal int masterClientId;
    internal int nextActorNr = 1;
    internal bool autoCleanUp = true;

    internal Room(string roomName, RoomOptions options) : base(roomName)
    {
        if (options == null)
        {
            options = new RoomOptions();
        }
        maxPlayersField = options.MaxPlayers;
        openField = options.IsOpen;
        visibleField = options.IsVisible;
        autoCleanUp = options.CleanupCacheOnLeave;
        PropertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
        if (options.CustomRoomProperties != null)
        {
            PhotonCloud.Merge(customPropertiesField, PhotonCloud.StripToStringKeys(options.CustomRoomProperties));
        }
    }

    public new string Name
    {
        get { return nameField; }
    }

    public new bool IsOpen
    {
        get { return openField; }
        set { openField = value; }
    }

    public new bool IsVisible
    {
        get { return visibleField; }
        set { visibleField = value; }
    }

    public new int MaxPlayers
    {
        get { return maxPlayersField; }
    }

    public string[] PropertiesListedInLobby { get; private set; }

    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        PhotonCloud.SetRoomCustomProperties(this, propertiesToSet, expectedValues);
    }

    internal void AddPlayer(PhotonPlayer player)
    {
        players[player.ID] = player;
        player.room = this;
        playerCountField = players.Count;
    }

    internal void RemovePlayer(PhotonPlayer player)
    {
        players.Remove(player.ID);
        player.room = null;
        playerCountField = players.Count;
    }

    internal RoomInfo LobbyInfo()
    {
        Hashtable listed = new Hashtable();
        foreach (string key in PropertiesListedInLobby)
        {
            if (customPropertiesField.ContainsKey(key))
            {
                listed[key] = customPropertiesField[key];
            }
        }
        return new RoomInfo(nameField, maxPlayersField, openField, visibleField, players.Count, listed);
    }
}
