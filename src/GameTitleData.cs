using System;

/// <summary>
/// Title data "GameTitleData": game-wide switches read after the version check.
/// </summary>
[Serializable]
public class GameTitleData
{
    public bool useGoldUnlock;
}
