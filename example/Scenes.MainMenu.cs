using UnityEngine;

// The main menu: MainMenuPageManager with every page it names under one canvas. Each page's builder adds the
// page's component and sets what the scene holds for it.
public static partial class Scenes
{
    static void BuildMainMenu(SceneKit kit)
    {
        GameObject canvas = kit.Root("Canvas");
        MainMenuPageManager pages = kit.Add<MainMenuPageManager>(canvas);
        BuildMainPage(kit, canvas);
        BuildSettingsPage(kit, canvas);
        BuildCharacterPage(kit, canvas);
        BuildWeaponPage(kit, canvas);
        BuildBattlePage(kit, canvas);
        BuildSocialPage(kit, canvas);
        BuildStorePage(kit, canvas);
        BuildLootPage(kit, canvas);
        BuildMenuViewers(kit);
    }

    static partial void BuildMainPage(SceneKit kit, GameObject canvas);
    static partial void BuildSettingsPage(SceneKit kit, GameObject canvas);
    static partial void BuildCharacterPage(SceneKit kit, GameObject canvas);
    static partial void BuildWeaponPage(SceneKit kit, GameObject canvas);
    static partial void BuildBattlePage(SceneKit kit, GameObject canvas);
    static partial void BuildSocialPage(SceneKit kit, GameObject canvas);
    static partial void BuildStorePage(SceneKit kit, GameObject canvas);
    static partial void BuildLootPage(SceneKit kit, GameObject canvas);
    static partial void BuildMenuViewers(SceneKit kit);
}
