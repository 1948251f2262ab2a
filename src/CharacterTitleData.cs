using System;
using System.Collections.Generic;

/// <summary>
/// Title data "CharacterTitleData": the character sets and their variations.
/// </summary>
[Serializable]
public class CharacterTitleData
{
    public List<CharacterVariation> characterSets = new List<CharacterVariation>();
}
