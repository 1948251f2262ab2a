// Stand-in for Photon PUN classic: Room, a room of the stand-in cloud.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using StandIn;

public partial class Room : RoomInfo
{
    internal readonly SortedDictionary<int, PhotonPlayer> players = new SortedDictionary<int, PhotonPlayer>();
    internal int masterClientId;
    internal int nextActorNr = 1;

    internal Room(string roomName, RoomOptions options) : base(roomName)
    {
        if (options == null)
        {
            options = new RoomOptions();
        }
        maxPlayers = options.MaxPlayers;
        open = options.IsOpen;
        IsVisible = options.IsVisible;
        PropertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
        if (options.CustomRoomProperties != null)
        {
            PhotonCloud.Merge(customProperties, PhotonCloud.StripToStringKeys(options.CustomRoomProperties));
        }
    }

    /// <summary>
    /// Setting this, like IsVisible, only changes the field here; PUN also sends the change to the
    /// server.
    /// </summary>
    public new bool IsOpen
    {
        get { return open; }
        set { open = value; }
    }

    public bool IsVisible { get; set; }

    public string[] PropertiesListedInLobby { get; private set; }

    /// <summary>
    /// expectedValues and webForward are ignored here, so PUN's compare-and-set check never
    /// happens.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        PhotonCloud.SetRoomCustomProperties(this, propertiesToSet);
    }

    internal void AddPlayer(PhotonPlayer player)
    {
        players[player.ID] = player;
        player.room = this;
        playerCount = players.Count;
    }

    internal void RemovePlayer(PhotonPlayer player)
    {
        players.Remove(player.ID);
        player.room = null;
        playerCount = players.Count;
    }

    internal RoomInfo LobbyInfo()
    {
        Hashtable listed = new Hashtable();
        foreach (string key in PropertiesListedInLobby)
        {
            if (customProperties.ContainsKey(key))
            {
                listed[key] = customProperties[key];
            }
        }
        return new RoomInfo(name, maxPlayers, open, players.Count, listed);
    }
}
