using UnityEngine;

// The map scenes (DesertMap, SnowMap, Slum) share one layout: the match's managers, its pages and HUD, the
// spawn points and the capture points.
public static partial class Scenes
{
    static void BuildMap(SceneKit kit)
    {
        BuildMatch(kit);
        BuildCombat(kit);
        BuildControlRig(kit);
    }

    static partial void BuildMatch(SceneKit kit);
    static partial void BuildCombat(SceneKit kit);
    static partial void BuildControlRig(SceneKit kit);
}
