/*
 * Runs the battle lobby page, where the player picks a Photon cloud region and a match mode and
 * then joins a match. Open fills the region dropdown, subscribes to the PhotonNetworkManager cloud
 * and game events and to the mode selector, and hides the footer. close and OnDestroy remove those
 * same handlers. A dropdown change asks PhotonNetworkManager to switch cloud. Its start and end
 * events then show a busy box, close it and refresh every room list. Game events only swap the
 * busy message, and choosing the same mode twice starts the join.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using RogueAgents.Lists;

public class BattlePage : Page
{
    [Space(5)]
    public List<CloudRegionCode> regions;
    public List<RoomListAdapter> RoomList;
    public List<GameObject> panels;
    public GameObject footerObject;

    [Space(2)]
    public Dropdown dropdown;
    public ChoiceSelector modeSelector;

    /// <summary>
    /// Last mode chosen on the selector. Open resets it to 0, so a first pick of mode 0 joins at
    /// once.
    /// </summary>
    private int currentModeIndex;

    /// <summary>
    /// Dropdown index of the region in use. It stays -1 until SetRegionDropdown runs, and
    /// PhotonCloudChangeEvent ignores events while it is -1.
    /// </summary>
    private int currentIndex = -1;
    private bool hasInitDropbox = false;

    public override void Initialize()
    {
        base.Initialize();

        footerObject.SetActive(true);
    }

    public override void Open(int index = 0)
    {
        currentModeIndex = 0;
        // Moves the character viewer camera and then disables its scene while this page is open.
        Singleton<CharacterMenuViewer>.GetInstance().SetCameraPosition(false, true);
        SetRegionDropdown();
        // Each Open adds these handlers and close removes them, so Open and close must stay paired
        // or a handler fires once per extra Open.
        PhotonNetworkManager.cloudChangeEvent += PhotonCloudChangeEvent;
        PhotonNetworkManager.gameChangeEvent += OnGameChange;
        OpenPanels(0);
        footerObject.SetActive(false);
        base.Open(index);
        Singleton<CharacterMenuViewer>.GetInstance().EnableScene(false);

        modeSelector.onChoiceChange += SelectMode;

        Singleton<SocialManager>.GetInstance().SetSynchState(false);
    }

    public override void close()
    {
        PhotonNetworkManager.gameChangeEvent -= OnGameChange;
        PhotonNetworkManager.cloudChangeEvent -= PhotonCloudChangeEvent;
        modeSelector.onChoiceChange -= SelectMode;

        // Brings the footer back 0.05 s before the page's close wait ends. Open had hidden it.
        Invoke("EnableFooterObject", closeWaitTime - 0.05f);

        Singleton<SocialManager>.GetInstance().SetSynchState(true);
        base.close();
    }

    private void EnableFooterObject()
    {
        footerObject.SetActive(true);
    }

    public void OnDestroy()
    {
        // Removing a handler that is not subscribed does nothing for a C# event, so this is
        // harmless after close has already run.
        PhotonNetworkManager.cloudChangeEvent -= PhotonCloudChangeEvent;
        PhotonNetworkManager.gameChangeEvent -= OnGameChange;
        modeSelector.onChoiceChange -= SelectMode;
    }

    /// <summary>
    /// A first pick of a mode only records it, and picking the same mode again joins. For example,
    /// picking 2 stores 2, and picking 2 again calls GotoBattle.
    /// </summary>
    public void SelectMode(int modeIndex)
    {
        if(currentModeIndex == modeIndex)
        {
            GotoBattle();
        }
        else
        {
            currentModeIndex = modeIndex;
        }
    }

    public void GotoBattle()
    {
        Singleton<PageManager>.GetInstance().OpenMessageBox("Initializing", true, false);

        // Joins with the selector's current Value, not with the modeIndex that SelectMode
        // received.
        NetworkSingleton<PhotonNetworkManager>.GetInstance().JoinMatch(modeSelector.Value);
    }

    public void OnDropdownChange()
    {
        // This is not ideal because it wil call every time the page is opened..
        if (currentIndex == dropdown.value)
        {
            return;
        }

        currentIndex = dropdown.value;
        // The region list and the dropdown options share indices, so the dropdown value indexes
        // regions directly.
        NetworkSingleton<PhotonNetworkManager>.GetInstance().ChangeServerCloud(regions[dropdown.value]);
    }

    /// <summary>
    /// Gives the display label for a region code. none and any unlisted code give an empty string.
    /// </summary>
    private string regionToString(CloudRegionCode regionCode)
    {
        switch (regionCode)
        {
            case CloudRegionCode.eu:
                return "Europe";
            case CloudRegionCode.us:
                return "USA";
            case CloudRegionCode.asia:
                return "Asia";
            case CloudRegionCode.jp:
                return "Japan";
            case CloudRegionCode.au:
                return "Australia";
            case CloudRegionCode.usw:
                return "USA, West";
            case CloudRegionCode.sa:
                return "South America";
            case CloudRegionCode.cae:
                return "Canada";
            case CloudRegionCode.kr:
                return "South Korea";
            case CloudRegionCode.@in:
                return "India";
            case CloudRegionCode.ru:
                return "Russia";
            case CloudRegionCode.rue:
                return "Russia, East";
            case CloudRegionCode.none:
                break;
            default:
                break;
        }

        return string.Empty;
    }

    private void SetRegionDropdown()
    {
        if (dropdown.options.Count > 0)
        {
            dropdown.ClearOptions();
        }

        List<string> stringRegion = new List<string>();
        // This local hides the field. It falls back to 0 when PhotonNetwork.CloudRegion is not in
        // regions.
        int currentIndex = 0;


        for (int i = 0; i < regions.Count; i++)
        {
            stringRegion.Add(regionToString(regions[i]));

            if (regions[i] == PhotonNetwork.CloudRegion)
            {
                currentIndex = i;
            }
        }
        dropdown.AddOptions(stringRegion);

        // The field is set before dropdown.value. If that assignment fires OnDropdownChange, the
        // handler sees a matching index and returns without changing cloud.
        this.currentIndex = currentIndex;
        dropdown.value = currentIndex;

        dropdown.RefreshShownValue();
    }

    private void OnGameChange(int evntIndex)
    {
        // The event arrives as an int and is cast to the manager's game-state enum. States not
        // listed here leave the current message box as it is.
        switch ((PhotonNetworkManager.CloudGameState)evntIndex)
        {
            case PhotonNetworkManager.CloudGameState.OnCreate:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Creating new match...", true, false);
                break;
            case PhotonNetworkManager.CloudGameState.OnSearching:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Searching for a match...", true, false);
                break;
            case PhotonNetworkManager.CloudGameState.OnJoinBegin:
                Singleton<PageManager>.GetInstance().OpenMessageBox("Match found, Joining match...", true, false);
                break;
            case PhotonNetworkManager.CloudGameState.OnRandomJoinFail:
                Singleton<PageManager>.GetInstance().OpenMessageBox("No available match found...", true, false);
                break;
            default:
                break;
        }
    }

    private void PhotonCloudChangeEvent(int eventIndex)
    {
        if (currentIndex == -1)
        {
            return;
        }

        switch ((PhotonNetworkManager.CloudChangeState)eventIndex)
        {
            case PhotonNetworkManager.CloudChangeState.OnServerChangeStart:
                // Names the region at currentIndex, which OnDropdownChange updated before it asked
                // for the cloud change.
                Singleton<PageManager>.GetInstance().OpenMessageBox("Changing server to: " + regionToString(regions[currentIndex]), true, false);
                break;
            case PhotonNetworkManager.CloudChangeState.OnServerChangeEnd:
                Singleton<PageManager>.GetInstance().CloseMessageBox();

                // Room lists are refreshed only once the server change has ended.
                UpdateRoomList();
                break;
            default:
                break;
        }
    }

    private void UpdateRoomList()
    {
        for (int i = 0; i < RoomList.Count; i++)
        {
            RoomList[i].InvokeUpdateList();
        }
    }

    /// <summary>
    /// Leaves exactly the panel at index active. An index outside the list hides all panels.
    /// </summary>
    public void OpenPanels(int index)
    {
        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].SetActive(i == index);
        }
    }
}
