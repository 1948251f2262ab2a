// Stand-in for Photon PUN classic: RoomInfo, a room as the lobby lists it.
using ExitGames.Client.Photon;

public partial class RoomInfo
{
    protected string name;
    protected byte maxPlayers;
    protected bool open = true;
    protected int playerCount;
    protected Hashtable customProperties = new Hashtable();

    protected RoomInfo(string roomName)
    {
        name = roomName;
    }

    internal RoomInfo(string roomName, byte maxPlayers, bool open, int playerCount, Hashtable lobbyProperties)
    {
        name = roomName;
        this.maxPlayers = maxPlayers;
        this.open = open;
        this.playerCount = playerCount;
        // The table is kept as given, even if null, whereas PUN's RoomInfo copies the received
        // properties into its own table, which is never null.
        customProperties = lobbyProperties;
    }

    public Hashtable CustomProperties
    {
        get { return customProperties; }
    }

    public string Name
    {
        get { return name; }
    }

    public int PlayerCount
    {
        get { return playerCount; }
    }

    public byte MaxPlayers
    {
        get { return maxPlayers; }
    }

    public bool IsOpen
    {
        get { return open; }
    }
}
