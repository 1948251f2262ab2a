// Stand-in for Photon PUN classic: TypedLobby (every room is in the one default lobby).
public partial class TypedLobby
{
    public string Name;
    public LobbyType Type;

    public TypedLobby()
    {
        Name = string.Empty;
        Type = LobbyType.Default;
    }
}
