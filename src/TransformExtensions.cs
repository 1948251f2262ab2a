using UnityEngine;

/// <summary>
/// Transform helpers for UI code.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// The transform as the RectTransform a UI object has (null for a plain transform).
    /// </summary>
    public static RectTransform rectTransform(this Transform transform)
    {
        return transform as RectTransform;
    }
}
