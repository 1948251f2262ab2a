using System;

/// <summary>
/// One character (a variation of a base set, e.g. "Bravo_1"): its cash cost and rank from the
/// title data, and the account's state of it: owned (unlocked) and the character points earned
/// from loot (1000 are needed before it can be bought).
/// </summary>
[Serializable]
public class CharacterSet
{
    public enum CharacterTag
    {
        Rank1,
        Rank2,
        Rank3
    }

    public string ID;
    public int cost;
    public CharacterTag characterTag;

    public bool unlocked;
    public int characterPoint;
}
