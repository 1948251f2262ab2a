using System;
using UnityEngine;

// The scenes of the build, by the build index of RougeGameManager.GameScenes, and the prefabs that Resources,
// PhotonNetwork.Instantiate and the managers' lists name. Each scene's builder lives in its own file.
public static partial class Scenes
{
    public static void Register()
    {
        RegisterCharacterPrefabs();
        RegisterWeaponPrefabs();
        RegisterMatchPrefabs();
        Add(RougeGameManager.GameScenes.GameLoad, BuildGameLoad);
        Add(RougeGameManager.GameScenes.TutorialScene, BuildTutorial);
        Add(RougeGameManager.GameScenes.ConnectionScene, BuildConnection);
        Add(RougeGameManager.GameScenes.SceneLoader, BuildSceneLoader);
        Add(RougeGameManager.GameScenes.MainMenu, BuildMainMenu);
        Add(RougeGameManager.GameScenes.StatsMenu, BuildStatsMenu);
        Add(RougeGameManager.GameScenes.DesertMap, BuildMap);
        Add(RougeGameManager.GameScenes.SnowMap, BuildMap);
        Add(RougeGameManager.GameScenes.Slum, BuildMap);
    }

    static void Add(RougeGameManager.GameScenes scene, Action<SceneKit> build)
    {
        StandIn.Engine.RegisterScene((int)scene, scene.ToString(), () =>
        {
            SceneKit kit = new SceneKit();
            build(kit);
            kit.Activate();
        });
    }

    static partial void RegisterCharacterPrefabs();
    static partial void RegisterWeaponPrefabs();
    static partial void RegisterMatchPrefabs();
}
