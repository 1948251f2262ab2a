/*
 * Serializable wrapper that holds one Transform reference used as a point.
 */
using UnityEngine;


[System.Serializable]
public class PartPosition
{
    public Transform point;
}
