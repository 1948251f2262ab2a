/*
 * Serializable pair of the chosen primary and secondary weapon IDs.
 */
using UnityEngine;


[System.Serializable]
public class WeaponSelection
{
    public string primarySelection;
    public string secondarySelection;
}
