/*
 * Builds a map scene's match objects in a fixed order. If no RougeGameManager exists yet, a test
 * set of managers is built first. Then come the match root, with MatchNetworkManager and one child
 * per game mode, the three capture points, the spawn holders, the in-game pages and HUD, the
 * camera rig and MatchInitializer. The CapturePoint_Mode built here is passed to BuildMatchPages
 * so that the capture UI can join its dependents. RegisterMatchPrefabs builds the "Player" prefab
 * on PlayerLayer, the one layer the capture points' sensors detect.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The match in the map scenes: MatchNetworkManager with the three modes and the capture points, the spawn points,
// the match's pages and HUD, the camera rig and MatchInitializer; and the "Player" prefab PhotonNetwork.Instantiate
// makes. A map started directly (no kept managers) holds its own managers and plays a test match.
public static partial class Scenes
{
    /// <summary>
    /// Layer index 8. Point turns it into the mask 1 &lt;&lt; 8 = 256, and the Player prefab's root
    /// is put on it, so the capture sensors pick up players.
    /// </summary>
    const int PlayerLayer = 8;

    static partial void BuildMatch(SceneKit kit)
    {
        // A falsy result means no manager is present, as when a map is the first scene loaded.
        // Only then are test managers built, before anything below needs them.
        if (!RougeGameManager.GetInstance())
        {
            BuildTestManagers(kit);
        }
        GameObject match = kit.Root("Match");
        kit.Add<PhotonView>(match);
        kit.Add<PhotonType>(match);
        kit.Add<bl_HudManager>(match);
        MatchNetworkManager manager = kit.Add<MatchNetworkManager>(match);
        // Must equal the name RegisterMatchPrefabs registers the Player prefab under.
        manager.playerPrefab = "Player";
        // Set before the Mode calls, because Mode adds each mode as a child of this holder.
        manager.gameModeHolder = kit.Child(match, "Modes").transform;
        Mode<FreeForAll_Mode>(kit, manager, RougeGameManager.GameMode.FreeForAll);
        Mode<TeamDeathMatch_Mode>(kit, manager, RougeGameManager.GameMode.TeamDeathMatch);
        CapturePoint_Mode capture = Mode<CapturePoint_Mode>(kit, manager, RougeGameManager.GameMode.CapturePoint);
        // Set before the Point calls, which parent every point under this holder.
        capture.capturePointsHolder = kit.Child(capture.gameObject, "Points");
        // Indices 0, 1 and 2 give the names PointA, PointB and PointC, with location values 1, 2
        // and 3.
        capture.capturePointA = Point(kit, capture, 0);
        capture.capturePointB = Point(kit, capture, 1);
        capture.capturePointC = Point(kit, capture, 2);

        GameObject spawn = kit.Root("Spawn");
        kit.Add<PhotonView>(spawn);
        SpawnManager spawns = kit.Add<SpawnManager>(spawn);
        spawns.free_spawnHolder = kit.Child(spawn, "Free").transform;
        spawns.cp_spawnHolder = kit.Child(spawn, "CapturePoint").transform;
        List<Transform> spawnPoints = new List<Transform>();
        // Three passes. The free spawns land at x = 0, 30 and 60 on z 0, and the capture spawns at
        // the same x on z -10. Only the free ones go into spawnPoints, the list MatchInitializer
        // receives.
        for (int i = 0; i < 3; i++)
        {
            spawnPoints.Add(kit.Add<SpawnEntity>(spawns.free_spawnHolder.gameObject, "Free" + i).transform);
            // The list grows by exactly one each pass, so index i is the spawn just added.
            spawnPoints[i].position = new Vector3(i * 30, 0, 0);
            kit.Add<SpawnEntity>(spawns.cp_spawnHolder.gameObject, "CP" + i).transform.position = new Vector3(i * 30, 0, -10);
        }
        // Sits directly under Spawn, outside both holders, so it is not one of the free or capture
        // spawns.
        spawns.teamSpawnChecker = kit.Add<SpawnEntity>(spawn, "TeamSpawnChecker");
        spawns.teamSpawnChecker.ignoreTeamMates = true;

        BuildMatchPages(kit, capture);

        GameObject rig = kit.Root("CameraRig");
        GameCameraRig cameraRig = kit.Add<GameCameraRig>(rig);
        cameraRig.pivot = kit.Child(rig, "Pivot").transform;
        // Nests Pivot > Offset > Holder > Main Camera. The MainCamera tag is what Camera.main
        // looks for.
        GameObject camera = kit.Child(kit.Child(kit.Child(cameraRig.pivot.gameObject, "Offset"), "Holder"), "Main Camera");
        camera.tag = "MainCamera";
        kit.Add<Camera>(camera);
        cameraRig.aimTarget = kit.Child(camera, "AimTarget").transform;
        // Puts the aim target 50 units in front of the camera along its local forward axis.
        cameraRig.aimTarget.localPosition = new Vector3(0, 0, 50);

        GameObject start = kit.Root("MatchInitializer");
        MatchInitializer initializer = start.AddComponent<MatchInitializer>(); // its player fields are results: not filled
        initializer.playerPrefab = "Player";
        initializer.spawnPoints = spawnPoints;
        kit.Add<PreloaderManager>(start);
        kit.Add<PhotonType>(start);
    }

    /// <summary>
    /// Puts a T component on a child named after the enum value, for example "CapturePoint", under
    /// the manager's mode holder. It stamps gameMode, adds PhotonType and returns the typed
    /// component so callers can set mode-specific fields.
    /// </summary>
    static T Mode<T>(SceneKit kit, MatchNetworkManager manager, RougeGameManager.GameMode gameMode) where T : BaseGameMode
    {
        T mode = kit.Add<T>(manager.gameModeHolder.gameObject, gameMode.ToString());
        mode.gameMode = gameMode;
        kit.Add<PhotonType>(mode.gameObject);
        return mode;
    }

    static CapturePoint Point(SceneKit kit, CapturePoint_Mode mode, int index)
    {
        // Adds index to 'A' and casts back to a char: index 2 gives 'C' and the name "PointC",
        // which is also its CaptureName.
        string name = "Point" + (char)('A' + index);
        CapturePoint point = kit.Add<CapturePoint>(mode.capturePointsHolder, name);
        point.CaptureName = name;
        // The location is the enum value numbered index + 1, so index 0 gives 1 and index 2 gives
        // 3.
        point.capturePointLocation = (CapturePoint_Mode.CapturePointLocation)(index + 1);
        point.capturePointMode = mode;
        // The points sit at x = -20, 0 and 20 for indices 0 to 2, all at z 20.
        point.transform.position = new Vector3(-20 + 20 * index, 0, 20);
        point.captureTransform = point.transform;
        point.rangeSensor = kit.Add<SensorToolkit.RangeSensor>(point.gameObject);
        // Radius of 4 units, on a layer mask holding only PlayerLayer.
        point.rangeSensor.SensorRange = 4;
        point.rangeSensor.DetectsOnLayers = 1 << PlayerLayer;
        return point;
    }

    /// <summary>
    /// Every page is a child of the "UI" root, named and keyed through AddPage with the
    /// InGamePageManager constants. The HUD widgets follow as named siblings.
    /// </summary>
    static void BuildMatchPages(SceneKit kit, CapturePoint_Mode capture)
    {
        GameObject ui = kit.Root("UI");
        BuildBoxes(kit, kit.Add<InGamePageManager>(ui));
        AddPage<Waiting_GamePage>(kit, ui, InGamePageManager.WaitingPage);
        AddPage<Page>(kit, ui, InGamePageManager.GameMainPage);
        AddPage<Page>(kit, ui, InGamePageManager.KilledPage);
        AddPage<GameOver_GamePage>(kit, ui, InGamePageManager.GameOverPage);
        Chat_GamePage chat = AddPage<Chat_GamePage>(kit, ui, InGamePageManager.ChatPage);
        chat.chatFeedHolder = kit.Child(chat.gameObject, "Feed").transform;
        // Creates one feed widget per chat.maxMessage, the value already on the component. Zero
        // creates none.
        for (int i = 0; i < chat.maxMessage; i++)
        {
            kit.Add<MessageFeedWidget>(chat.chatFeedHolder.gameObject, "Message" + i);
        }
        // Fills the slots of the tabs array the component already holds, so the array's length
        // decides how many tabs are built.
        for (int i = 0; i < chat.tabs.Length; i++)
        {
            GameObject tab = kit.Child(chat.gameObject, "Tab" + i);
            chat.tabs[i] = new Chat_GamePage.Tab { mainIcon = kit.Add<Image>(tab, "Icon"), arrowIcon = kit.Add<Image>(tab, "Arrow"), textMesh = kit.Add<TextMeshProUGUI>(tab, "Name") };
        }
        // The chat, the reload image, the objective text and the whole capture UI start inactive.
        chat.gameObject.SetActive(false);
        kit.Add<MatchHeader>(ui, "Header");
        CrosshairController crosshair = kit.Add<CrosshairController>(ui, "Crosshair");
        crosshair.reloadImage = kit.Add<Image>(crosshair.gameObject, "Reload");
        crosshair.reloadImage.gameObject.SetActive(false);
        kit.Add<SlideSelector>(ui, "Ammo");
        kit.Add<AudioManager>(ui, "Audio").gameSounds.Add(new AudioManager.GameSound { type = AudioManager.GameSoundEventType.Hitmarker, clip = Asset<AudioClip>("Hitmarker") });
        CapturePointUIHandler zones = kit.Add<CapturePointUIHandler>(ui, "CapturePoints");
        // Adds the UI handler to the capture mode's modeDependents, which links the two objects.
        capture.modeDependents.Add(zones);
        zones.capturePointA = Zone(kit, zones, CapturePoint_Mode.CapturePointLocation.A);
        zones.capturePointB = Zone(kit, zones, CapturePoint_Mode.CapturePointLocation.B);
        zones.capturePointC = Zone(kit, zones, CapturePoint_Mode.CapturePointLocation.C);
        // Builds a fourth, separate zone with location A. Its child is named "ZoneA", the same as
        // capturePointA's, under the same parent. It starts hidden.
        zones.mainCapturePoint = Zone(kit, zones, CapturePoint_Mode.CapturePointLocation.A);
        zones.mainCapturePoint.gameObject.SetActive(false);
        zones.captureObjectiveText = kit.Add<TextMeshProUGUI>(zones.gameObject, "Objective");
        zones.captureObjectiveText.gameObject.SetActive(false);
        zones.gameObject.SetActive(false);
    }

    /// <summary>
    /// CapturePointComponent is made with new rather than added to an object. Its gameObject field
    /// is a child named "Zone" plus the location, for example "ZoneB".
    /// </summary>
    static CapturePointComponent Zone(SceneKit kit, CapturePointUIHandler zones, CapturePoint_Mode.CapturePointLocation location)
    {
        CapturePointComponent zone = new CapturePointComponent();
        zone.location = location;
        zone.gameObject = kit.Child(zones.gameObject, "Zone" + location);
        zone.captureName = kit.Add<TextMeshProUGUI>(zone.gameObject, "Name");
        zone.fillImage = kit.Add<Image>(zone.gameObject, "Fill");
        zone.ownerImage = kit.Child(zone.gameObject, "Owner");
        return zone;
    }

    // The managers the kept GameLoad object holds otherwise, the weapon catalog as the title data lists it.
    static void BuildTestManagers(SceneKit kit)
    {
        // fromMenu and loadPlayFab are both false for a match started directly from the map.
        GameObject managers = kit.Root("TestManagers");
        RougeGameManager game = kit.Add<RougeGameManager>(managers);
        game.fromMenu = false;
        game.loadPlayFab = false;
        game.gameSettings = kit.Add<GameSettingsManager>(managers);
        kit.Add<UserManager>(managers);
        kit.Add<PhotonNetworkManager>(managers);
        kit.Add<CharacterManager>(managers);
        kit.Add<PhotonType>(managers);
        WeaponManager weapons = kit.Add<WeaponManager>(managers);
        // Parses the "WeaponTitleData" JSON. CatalogWeapon turns each entry into a new Weapon
        // through LoadTitleData, for both the primary and secondary lists.
        WeaponSaveTitleData catalog = JsonUtility.FromJson<WeaponSaveTitleData>(StandIn.PlayFabServer.GetTitleData("WeaponTitleData"));
        weapons.primaryWeapons = new WeaponList { weapons = catalog.primaryWeaponData.ConvertAll(CatalogWeapon) };
        weapons.secondaryWeapons = new WeaponList { weapons = catalog.secondaryWeaponData.ConvertAll(CatalogWeapon) };
        // Sound and views are built with the same builders the GameLoad scene uses.
        BuildSound(kit, managers);
        BuildPersistentViews(kit, managers);
    }

    static Weapon CatalogWeapon(WeaponTitleData data)
    {
        Weapon weapon = new Weapon();
        weapon.LoadTitleData(data);
        return weapon;
    }

    // The player: the root on the player layer, and a model that the owner's character replaces in a match.
    static partial void RegisterMatchPrefabs()
    {
        GameObject player = SceneKit.Prefab("Player");
        player.layer = PlayerLayer;
        player.AddComponent<PhotonView>();
        player.AddComponent<CharacterController>();
        player.AddComponent<PlayerController>();
        player.AddComponent<NetworkPlayer>();
        player.AddComponent<CoverAbility>();
        // Model sits inside ModelHolder and carries the CharacterModel that a character's own
        // model takes the place of.
        GameObject model = Under(Under(player, "ModelHolder", Vector3.zero), "Model", Vector3.zero);
        Under(model, "Mesh", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
        CharacterModel character = model.AddComponent<CharacterModel>();
        character.uiObject = Under(model, "UI", Vector3.zero).AddComponent<Player_UI_Object>();
        // Starts with an empty renderer array before DressCharacterModel runs.
        character.allMeshRenderer = new SkinnedMeshRenderer[0];
        DressCharacterModel(model, character);
        AddCombat(player);
        // Registered under "Player", the name both playerPrefab fields above use.
        StandIn.Engine.RegisterResource("Player", player);
    }

    static partial void AddCombat(GameObject player);
}
