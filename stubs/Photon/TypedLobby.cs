// Stand-in for Photon PUN classic: TypedLobby (the stand-in cloud keeps every room in the one default lobby).
public partial class TypedLobby
{
    public string Name;
    public LobbyType Type;

    public TypedLobby()
    {
        Name = string.Empty;
        Type = LobbyType.Default;
    }

    public TypedLobby(string name, LobbyType type)
    {
        Name = name;
        Type = type;
    }
}
