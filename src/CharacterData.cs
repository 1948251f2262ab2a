/*
 * Serializable record of a character ID and whether it is unlocked.
 */
using UnityEngine;

[System.Serializable]
public class CharacterData
{
    public string characterID;
    public bool unlocked;
}
