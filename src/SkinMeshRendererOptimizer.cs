using UnityEngine;

/// <summary>
/// Marks the skinned mesh of a character model that CharacterModel has set not to update while
/// off screen; CharacterModel keeps a reference to it.
/// </summary>
public class SkinMeshRendererOptimizer : MonoBehaviour
{
}
