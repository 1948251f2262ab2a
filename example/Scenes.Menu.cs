using UnityEngine;

// The main menu's own pages: the main page with its header, crates and panels.
public static partial class Scenes
{
    static T AddPage<T>(SceneKit kit, GameObject canvas, string pageName) where T : Page
    {
        T page = kit.Add<T>(canvas, pageName);
        page.pageName = pageName;
        return page;
    }

    static partial void BuildMainPage(SceneKit kit, GameObject canvas)
    {
        AddPage<MainPage>(kit, canvas, MainMenuPageManager.MainMenuPage);
    }
}
