using UnityEngine;

// The views of weapons, parts and characters that the kept managers use in the menu and in a match.
public static partial class Scenes
{
    static partial void BuildPersistentViews(SceneKit kit, GameObject managers)
    {
        kit.Add<WeaponViewManager>(managers);
        kit.Add<WeaponPartViewHolderManager>(managers);
        kit.Add<CharacterViewManager>(managers);
    }
}
