using UnityEngine;

/// <summary>
/// The owner that a UICustomizerComponent reports a moved control to.
/// </summary>
public interface ICustomizableUIComponent
{
    void SetUI(ControlRigController.RigElement rigElement, Vector2 position);
}
