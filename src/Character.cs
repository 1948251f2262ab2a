/*
 * Pairs character data with model and material indices, and prints as the character ID.
 */
using UnityEngine;

[System.Serializable]
public class Character
{
    public CharacterData data;
    public int modelIndex;
    public int matIndex;


    public override string ToString()
    {
        return data.characterID;
    }
}
