using UnityEngine;

/// <summary>
/// The scale the navigator started with, and each hand IK target's offset from the ledge.
/// </summary>
public partial class LedgeNavigator
{
    Vector3 startScale;

    public partial class ledgeIKOffset
    {
        public Vector3 position;
        public Vector3 eulerAngles;
    }
}
