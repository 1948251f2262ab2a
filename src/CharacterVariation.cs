using System;
using System.Collections.Generic;

/// <summary>
/// A base character set and its variations (the first one is what the set shows by default).
/// </summary>
[Serializable]
public class CharacterVariation
{
    public string baseSetName;
    public List<CharacterSet> variations = new List<CharacterSet>();
}
