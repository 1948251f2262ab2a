/*
 * Builds the ControlRig root with a ControlRigController and one child per touch control assigned
 * to it. The layout editor is then built under the same root.
 */
using UnityEngine;

// The match's touch controls: ControlRigController with its controls, and the layout editor whose saved layout
// and hand it applies.
public static partial class Scenes
{
    static partial void BuildControlRig(SceneKit kit)
    {
        GameObject root = kit.Root("ControlRig");
        ControlRigController rig = kit.Add<ControlRigController>(root);
        rig.joystickGO = Control(kit, root, "JoyStick");
        rig.rightTouchGO = Control(kit, root, "TouchZone");
        rig.fireGO = Control(kit, root, "FireZone");
        rig.aimButtonGO = Control(kit, root, "AimButton");
        rig.shouldButtonGO = Control(kit, root, "shoulderButton");
        rig.dodgeGO = Control(kit, root, "RollButton");
        rig.jumpButtobGO = Control(kit, root, "JumpButton");
        rig.grenadeButtonGO = Control(kit, root, "GrenadeButton");
        rig.slideComponentGO = Control(kit, root, "SlideComponent");
        rig.dodgeButtonGo = Control(kit, root, "dodgeButtonGo");
        BuildCustomizer(kit, root);
    }

    /// <summary>
    /// Adding a RectTransform replaces the child's plain Transform, so each control is a UI
    /// rectangle.
    /// </summary>
    static GameObject Control(SceneKit kit, GameObject parent, string name)
    {
        GameObject control = kit.Child(parent, name);
        control.AddComponent<RectTransform>();
        return control;
    }
}
