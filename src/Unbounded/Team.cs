namespace Unbounded
{
    /// <summary>
    /// A player's side in a match, kept as the byte player property "Team". None (0) is a player the master has
    /// not placed yet; Red and Blue are the teams of team deathmatch and capture point; Free is free for all.
    /// </summary>
    public enum Team : byte
    {
        None = 0,
        Red = 1,
        Blue = 2,
        Free = 3
    }
}
