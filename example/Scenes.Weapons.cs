using UnityEngine;

// The weapon page ("Weapon Selection Page", 0 primary, 1 secondary) with its part popup, and the list button.
public static partial class Scenes
{
    static partial void BuildWeaponPage(SceneKit kit, GameObject canvas)
    {
        WeaponSelectionPage page = AddPage<WeaponSelectionPage>(kit, canvas, MainMenuPageManager.PrimaryWeaponPage);
        page.weaponButtonPrefab = IconButtonPrefab();
        page.buttons = MotionButtons(kit, page.gameObject, "Selected", "Select");
        WeaponPartListComponent parts = page.weaponPartList = kit.Add<WeaponPartListComponent>(page.gameObject, "Parts");
        WeaponPartOptionComponent options = parts.partOptionComponent = kit.Add<WeaponPartOptionComponent>(parts.gameObject, "Options");
        options.buttonPrefab = page.weaponButtonPrefab;
        options.panelGameObject = options.gameObject;
        GameObject content = kit.Child(options.gameObject, "Content");
        content.AddComponent<RectTransform>();
        options.parent = content.transform;
        options.buttons = MotionButtons(kit, options.gameObject, "Selected", "Select", "BuyCash", "BuyGold");
    }

    // A list's button: label, icon and the locked, selected and active marks.
    static GameObject IconButtonPrefab()
    {
        GameObject prefab = SceneKit.Prefab("IconButton");
        prefab.AddComponent<RectTransform>();
        SceneKit.Fill(prefab.AddComponent<IconButton>(), 2);
        return prefab;
    }
}
