using System;
using System.Collections.Generic;

/// <summary>
/// Title data "GameVersions": the game versions allowed to log in ("CLOSED" closes the beta).
/// </summary>
[Serializable]
public class GameVersions
{
    public List<string> correctGameVersions;
}
