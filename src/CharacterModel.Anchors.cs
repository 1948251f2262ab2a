using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The player trigger's centre for the scaled model (beside scaledHeight), and each ragdoll joint's
/// connected anchor as the model was built.
/// </summary>
public partial class CharacterModel
{
    [FoldoutGroup("Colliders")]
    public Vector3 scaledCenter = Vector3.zero;

    public partial class RigidComponent
    {
        public Vector3 ConnectedAnchorDefault;
    }
}
