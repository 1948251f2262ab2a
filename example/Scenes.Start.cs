/*
 * Builds scenes 0 to 3 and the stats menu. GameLoad puts each kept manager on one "Managers" root,
 * sets store prices once IAPManager exists, then adds sound and views through partial builders
 * declared here. The connection scene makes one panel per ConnectionSceneControl.Panels name. The
 * loader has a progress bar, and the stats menu is a bare root.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Scenes 0 to 3: the splash with the kept managers, the tutorial placeholder, the connection scene and the loader.
public static partial class Scenes
{
    // One kept object carries every persistent manager; RougeGameManager keeps it across scene loads.
    static void BuildGameLoad(SceneKit kit)
    {
        GameObject managers = kit.Root("Managers");
        RougeGameManager game = kit.Add<RougeGameManager>(managers);
        game.fromMenu = false;
        // isTesting is false here, as opposed to a test match started from a map scene.
        game.isTesting = false;
        game.gameSettings = kit.Add<GameSettingsManager>(managers);
        kit.Add<NetworkConnector>(managers);
        kit.Add<UserManager>(managers);
        kit.Add<SocialManager>(managers);
        kit.Add<PhotonNetworkManager>(managers);
        kit.Add<WeaponManager>(managers);
        kit.Add<CharacterManager>(managers);
        kit.Add<IAPManager>(managers);
        // Called after IAPManager is added, so the prices are set by the time the managers exist.
        SetStorePrices();
        kit.Add<PhotonType>(managers);
        BuildSound(kit, managers);
        BuildPersistentViews(kit, managers);
        // The scene control is its own root, kept apart from the Managers object.
        kit.Add<GameLoadSceneControl>(kit.Root("GameLoadSceneControl"));
    }

    static partial void BuildSound(SceneKit kit, GameObject managers);
    static partial void SetStorePrices();
    static partial void BuildPersistentViews(SceneKit kit, GameObject managers);

    // The tutorial's own scripts are not part of this code: the placeholder marks it done and moves on.
    static void BuildTutorial(SceneKit kit)
    {
        kit.Add<TutorialPlaceholder>(kit.Root("Tutorial"));
    }

    static void BuildConnection(SceneKit kit)
    {
        GameObject canvas = kit.Root("Canvas");
        ConnectionSceneControl control = kit.Add<ConnectionSceneControl>(canvas);
        control.panels = new List<GameObject>();
        // GetNames lists names in the order of their values. The index lookups below therefore
        // match only while those values run 0, 1, 2 in sequence.
        foreach (string name in System.Enum.GetNames(typeof(ConnectionSceneControl.Panels)))
        {
            GameObject panel = kit.Child(canvas, name);
            kit.Add<EMOpenCloseMotion>(panel);
            control.panels.Add(panel);
        }
        // Finds the login panel by the enum value's position in panels.
        GameObject login = control.panels[(int)ConnectionSceneControl.Panels.LoginPanel];
        control.loginUsernameField = kit.Add<InputField>(login, "loginUsernameField");
        control.loginPasswordField = kit.Add<InputField>(login, "loginPasswordField");
        GameObject register = control.panels[(int)ConnectionSceneControl.Panels.RegisterPanel];
        control.registerUsernameField = kit.Add<InputField>(register, "registerUsernameField");
        control.registerPasswordField = kit.Add<InputField>(register, "registerPasswordField");
        control.registerConfirmPasswordField = kit.Add<InputField>(register, "registerConfirmPasswordField");
        control.messageBoxPanel = kit.Child(canvas, "messageBoxPanel");
        control.messageText = kit.Add<TextMeshProUGUI>(control.messageBoxPanel, "messageText");
        control.infoMessageBoxPanel = kit.Child(canvas, "infoMessageBoxPanel");
        control.infoMessage = kit.Add<TextMeshProUGUI>(control.infoMessageBoxPanel, "infoMessage");
        // Both message boxes start hidden.
        control.messageBoxPanel.SetActive(false);
        control.infoMessageBoxPanel.SetActive(false);
    }

    static void BuildSceneLoader(SceneKit kit)
    {
        GameObject canvas = kit.Root("Canvas");
        SceneLoaderControl loader = kit.Add<SceneLoaderControl>(canvas);
        loader.progressBar = kit.Add<Image>(canvas, "progressBar");
        loader.continueGO = kit.Child(canvas, "continueGO");
    }

    static void BuildStatsMenu(SceneKit kit)
    {
        // An empty root and nothing else.
        kit.Root("StatsMenu");
    }
}
