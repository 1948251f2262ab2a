// Stand-in for Photon PUN classic: RoomInfo, a room as the lobby lists it.
using ExitGames.Client.Photon;

public partial class RoomInfo
{
    protected string nameField;
    protected byte maxPlayersField;
    protected bool openField = true;
    protected bool visibleField = true;
    protected int playerCountField;
    protected Hashtable customPropertiesField = new Hashtable();

    protected RoomInfo(string roomName)
    {
        nameField = roomName;
    }

    internal RoomInfo(string roomName, byte maxPlayers, bool open, bool visible, int playerCount, Hashtable lobbyProperties)
    {
        nameField = roomName;
        maxPlayersField = maxPlayers;
        openField = open;
        visibleField = visible;
        playerCountField = playerCount;
        customPropertiesField = lobbyProperties;
    }

    public Hashtable CustomProperties
    {
        get { return customPropertiesField; }
    }

    public string Name
    {
        get { return nameField; }
    }

    public int PlayerCount
    {
        get { return playerCountField; }
    }

    public byte MaxPlayers
    {
        get { return maxPlayersField; }
    }

    public bool IsOpen
    {
        get { return openField; }
    }

    public override string ToString()
    {
        return string.Format("Room: '{0}' {1},{2} {4}/{3} players.", nameField, visibleField ? "visible" : "hidden", openField ? "open" : "closed", maxPlayersField, playerCountField);
    }
}
