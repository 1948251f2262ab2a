using System.Collections.Generic;
using UnityEngine;

// The views of weapons, parts and characters that the kept managers use in the menu and in a match: preview
// prefabs, the parts' stats and prefabs, the character models. Icons are blank placeholders, camos have no material.
public static partial class Scenes
{
    static readonly string[] WeaponIDs = { "ACR", "Saiga", "Makarych" };
    static readonly string[] CharacterIDs = { "Bravo_1", "Bravo_2", "Delta_1", "Delta_2" };

    static partial void BuildPersistentViews(SceneKit kit, GameObject managers)
    {
        WeaponViewManager weapons = kit.Add<WeaponViewManager>(managers);
        foreach (string id in WeaponIDs)
        {
            weapons.weaponViews.Add(new WeaponViewManager.WeaponView { weaponID = id, weaponPrefab = WeaponPreview(id), icon = Asset<Sprite>(id) });
        }
        kit.Add<WeaponPartViewHolderManager>(managers).weaponViewParts = new List<WeaponViewPart>
        {
            Part(WeaponPartType.Camo, "Desert", WeaponStatList.None, 0),
            Part(WeaponPartType.Camo, "Arctic", WeaponStatList.None, 0),
            Part(WeaponPartType.Muzzle, "Compensator", WeaponStatList.Damage, 5),
            Part(WeaponPartType.Muzzle, "Suppressor", WeaponStatList.Accuracy, 0.1f),
            Part(WeaponPartType.Sight, "RedDot", WeaponStatList.Accuracy, 0.1f),
            Part(WeaponPartType.Sight, "Scope", WeaponStatList.Range, 20),
            Part(WeaponPartType.Grip, "VerticalGrip", WeaponStatList.Recoil, 0.1f)
        };
        CharacterViewManager characters = kit.Add<CharacterViewManager>(managers);
        foreach (string id in CharacterIDs)
        {
            characters.characterViews.Add(new CharacterViewManager.CharacterView { characterID = id, characterPrefab = CharacterPrefab(id), icon = Asset<Sprite>(id) });
        }
    }

    // Cost and level come from the title data at login.
    static WeaponViewPart Part(WeaponPartType type, string name, WeaponStatList stat, float value)
    {
        return new WeaponViewPart
        {
            partType = type,
            partView = new PartView { partType = type, camoName = name, muzzleName = name, sightName = name, gripName = name },
            statsUpdater = new WeaponStat { statsToUpdate = stat, value = value },
            gameObject = type == WeaponPartType.Camo ? null : SceneKit.Prefab(name),
            icon = Asset<Sprite>(name)
        };
    }

    // The menu's preview: a model with a mesh and the points muzzle, sight and grip sit on; no Gun.
    static GameObject WeaponPreview(string id)
    {
        GameObject prefab = SceneKit.Prefab(id + "_Preview");
        WeaponObject weapon = prefab.AddComponent<WeaponObject>();
        weapon.weaponModel = new GameObject("Model");
        weapon.weaponModel.transform.SetParent(prefab.transform, false);
        weapon.weaponModel.AddComponent<MeshRenderer>();
        weapon.partLocation = new Dictionary<WeaponPartType, Transform>();
        foreach (WeaponPartType type in new[] { WeaponPartType.Muzzle, WeaponPartType.Sight, WeaponPartType.Grip })
        {
            GameObject point = new GameObject(type.ToString());
            point.transform.SetParent(weapon.weaponModel.transform, false);
            weapon.partLocation[type] = point.transform;
        }
        return prefab;
    }

    // A character's model: the menu shows it, a match puts it in the player in place of the prefab's model.
    static GameObject CharacterPrefab(string id)
    {
        GameObject prefab = SceneKit.Prefab(id);
        GameObject ui = new GameObject("UI");
        GameObject mesh = new GameObject("Mesh");
        ui.transform.SetParent(prefab.transform, false);
        mesh.transform.SetParent(prefab.transform, false);
        CharacterModel character = prefab.AddComponent<CharacterModel>();
        character.uiObject = ui.AddComponent<Player_UI_Object>();
        mesh.AddComponent<SkinnedMeshRenderer>();
        character.allMeshRenderer = new SkinnedMeshRenderer[0];
        DressCharacterModel(prefab, character);
        return prefab;
    }

    static partial void DressCharacterModel(GameObject model, CharacterModel character);
}
