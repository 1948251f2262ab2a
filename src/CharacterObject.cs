/*
 * Serializable link from a player GameObject to its selectable body and beard material pairs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharacterObject
{
    public GameObject playerGO;
    public List<CharacterMat> materials;

    [System.Serializable]
    public class CharacterMat
    {
        public Material bodyMat;
        public Material beardMat;
    }
}
