using System;

/// <summary>
/// Points at a character: the variation's ID and the base set it belongs to. An empty
/// characterID means the base set, shown as its first variation.
/// </summary>
[Serializable]
public class CharacterIndexer
{
    public string characterID = string.Empty;
    public string baseSetName = string.Empty;
}
