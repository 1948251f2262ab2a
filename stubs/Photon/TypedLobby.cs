// Stand-in for Photon PUN classic: TypedLobby (every room is in the one default lobby).
public partial class TypedLobby
{
}
