using UnityEngine;

/// <summary>
/// The flight state of a bullet: its velocity, where it was last checked for hits, where it started
/// and the shooter's position that a hit reports.
/// </summary>
public partial class GunBullet
{
    Vector3 velocity;
    Vector3 lastPos;
    Vector3 startingPosition;
    Vector3 shootPosition;
}
