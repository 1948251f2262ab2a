/*
 * Builds the battle page under the menu canvas: a region dropdown listing three regions, a
 * quick-match panel with one marker per game mode, and a rooms panel holding a single room list.
 * The page shares the menu's footer.
 */
using System.Collections.Generic;
using RogueAgents.Lists;
using UnityEngine;
using UnityEngine.UI;

// The battle page: the region dropdown, the quick-match panel with one choice per game mode, and the room list.
public static partial class Scenes
{
    static partial void BuildBattlePage(SceneKit kit, GameObject canvas)
    {
        BattlePage page = AddPage<BattlePage>(kit, canvas, MainMenuPageManager.BattlePage);
        page.regions = new List<CloudRegionCode> { CloudRegionCode.eu, CloudRegionCode.us, CloudRegionCode.asia };
        page.dropdown = kit.Add<Dropdown>(page.gameObject, "Region");
        page.dropdown.captionText = kit.Add<Text>(page.dropdown.gameObject, "Caption");
        // The changed index is dropped; the page is only told that the value changed.
        page.dropdown.onValueChanged.AddListener(index => page.OnDropdownChange());
        page.footerObject = footer;
        // Index 0 is the quick-match panel and index 1 the rooms panel; the mode selector and the
        // room list go under those two.
        page.panels = new List<GameObject> { kit.Child(page.gameObject, "QuickMatch"), kit.Child(page.gameObject, "Rooms") };
        page.modeSelector = kit.Add<ChoiceSelector>(page.panels[0], "Modes");
        page.modeSelector.values = new List<int>();
        page.modeSelector.selectedMarkers = new List<GameObject>();
        // Each GameMode adds its numeric value and a marker named after it in the same step, so
        // values and markers share indices.
        foreach (RougeGameManager.GameMode mode in System.Enum.GetValues(typeof(RougeGameManager.GameMode)))
        {
            page.modeSelector.values.Add((int)mode);
            page.modeSelector.selectedMarkers.Add(kit.Child(page.modeSelector.gameObject, mode.ToString()));
        }
        page.RoomList = new List<RoomListAdapter> { kit.Add<RoomListAdapter>(page.panels[1], "RoomList") };
    }
}
