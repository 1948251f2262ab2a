using System.Collections.Generic;
using UnityEngine;

// The character page ("Character Selection Page") with its set and variation lists, and the menu's 3D scene.
public static partial class Scenes
{
    static partial void BuildCharacterPage(SceneKit kit, GameObject canvas)
    {
        CharacterSelectionPage page = AddPage<CharacterSelectionPage>(kit, canvas, MainMenuPageManager.CharacterPage);
        CharacterSetList list = page.characterSetListComponent = kit.Add<CharacterSetList>(page.gameObject, "Sets");
        list.buttonPrefab = IconButtonPrefab();
        list.ratingsSprite = new List<Sprite> { null, null, null };
        page.buttons = MotionButtons(kit, page.gameObject, "Selected", "Select", "Buy");
    }

    static partial void BuildMenuViewers(SceneKit kit)
    {
        menuViewer = kit.Add<CharacterMenuViewer>(kit.Root("MenuScene"));
    }

    // Action buttons that open and close with a motion, in the order the page's code numbers them.
    static List<GameObject> MotionButtons(SceneKit kit, GameObject parent, params string[] names)
    {
        List<GameObject> buttons = new List<GameObject>();
        foreach (string name in names)
        {
            buttons.Add(kit.Add<EMOpenCloseMotion>(parent, name).gameObject);
        }
        return buttons;
    }
}
