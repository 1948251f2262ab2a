/*
 * Runs the in-game chat page. Global and team messages arrive through static MatchNetworkManager
 * events, are stored newest first in two lists capped at maxMessage, and are drawn for the
 * selected tab into the widgets found under chatFeedHolder. Tab 0 is global and tab 1 is team,
 * both for display and when sending. Initialize must run before the first message arrives, because
 * it creates the lists. While the page is open, the local player's death switches to the killed
 * page.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Chat_GamePage : Page
{
    public Color sameTeamColor, DefaultColor, userColor;
    [Space(2)]
    public Color tabColor;

    [Space(5)]
    public InputField inputField;

    public GameObject noMessagesGo;
    public Transform chatFeedHolder;

    /// <summary>
    /// Filled by Initialize in child order. UpdateChatFeed indexes it by message count, so it needs
    /// at least maxMessage entries.
    /// </summary>
    [SerializeField]
    List<MessageFeedWidget> messageFeedWidgets;

    [System.Serializable]
    public class ChatFeed
    {
        public string username;
        public string message;
        public bool sameTeam;
        public bool localPlayer;
        public ChatFeed(string playerName, string _message, bool _sameTeam, bool _localPlayer)
        {
            username = playerName;
            message = _message;
            sameTeam = _sameTeam;
            localPlayer = _localPlayer;
        }
    }

    public List<ChatFeed> globalChatFeeds;
    public List<ChatFeed> teamChatFeeds;

    [Space(5)]
    public int maxMessage = 11;

    [System.Serializable]
    public class Tab
    {
        public Image mainIcon;
        public Image arrowIcon;
        public TextMeshProUGUI textMesh;
    }

    [Space(5)]
    public Tab[] tabs = new Tab[2];

    /// <summary>
    /// 0 selects the global list, and any other value the team list.
    /// </summary>
    int currentTab;

    private void Start()
    {
        MatchNetworkManager.OnGlobalChat += AddGlobalChat;
        MatchNetworkManager.OnTeamChat += AddTeamChat;
    }

    /// <summary>
    /// OnPlayerDead is also removed here in case the page is destroyed while open.
    /// </summary>
    private void OnDestroy()
    {
        MatchNetworkManager.OnGlobalChat -= AddGlobalChat;
        MatchNetworkManager.OnTeamChat -= AddTeamChat;
        MatchNetworkManager.OnPlayerDead -= OnPlayerDead;
    }

    public override void Initialize()
    {
        globalChatFeeds = new List<ChatFeed>();
        teamChatFeeds = new List<ChatFeed>();

        messageFeedWidgets = new List<MessageFeedWidget>();
        for (int i = 0; i < chatFeedHolder.childCount; i++)
        {
            MessageFeedWidget _message = chatFeedHolder.GetChild(i).GetComponent<MessageFeedWidget>();
            if (_message)
                messageFeedWidgets.Add(_message);
        }
    }

    private void GetMode()
    {
        // In FreeForAll the team tab's parent object is hidden, so only global chat is reachable.
        if (NetworkSingleton<MatchNetworkManager>.GetInstance().gameMode == RougeGameManager.GameMode.FreeForAll)
        {
            tabs[1].mainIcon.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every open resets to the global tab and redraws it before the base page shows.
    /// </summary>
    public override void Open(int index = -1)
    {
        GetMode();
        ChangeTab(0);
        MatchNetworkManager.OnPlayerDead += OnPlayerDead;
        base.Open(index);
    }

    public override void close()
    {
        base.close();
        MatchNetworkManager.OnPlayerDead -= OnPlayerDead;
    }

    public void AddGlobalChat(string playerName, string message, bool sameTeam, bool localPlayer)
    {
        // Inserted at 0 so the list runs newest first and the oldest sits at the end, ready for
        // removal.
        globalChatFeeds.Insert(0, new ChatFeed(playerName, message, sameTeam, localPlayer));

        if (globalChatFeeds.Count > maxMessage)
        {
            globalChatFeeds.RemoveAt(globalChatFeeds.Count - 1);
        }
        // A hidden page only stores the message; ChangeTab on the next open redraws it.
        if (isActive)
            UpdateChatFeed();
    }
    public void AddTeamChat(string playerName, string message, bool sameTeam, bool localPlayer)
    {
        teamChatFeeds.Insert(0, new ChatFeed(playerName, message, sameTeam, localPlayer));

        if (teamChatFeeds.Count > maxMessage)
        {
            teamChatFeeds.RemoveAt(teamChatFeeds.Count - 1);
        }
        if (isActive)
            UpdateChatFeed();
    }

    /// <summary>
    /// The owner argument receives the localPlayer flag, so the local player's own messages take
    /// userColor whatever the team.
    /// </summary>
    Color getColor(bool sameTeam = true, bool owner = true)
    {
        if (owner)
            return userColor;

        return sameTeam ? sameTeamColor : DefaultColor;
    }

    /// <summary>
    /// Walks the list from its end, so widget 0 shows the oldest message and the newest lands last.
    /// Three messages fill widgets 0 to 2 and hide the rest. An empty list hides every widget and
    /// shows noMessagesGo.
    /// </summary>
    void UpdateChatFeed()
    {
        List<ChatFeed> currentFeeds = currentTab == 0 ? globalChatFeeds : teamChatFeeds;

        if (currentFeeds.Count > 0)
        {
            int _count = 0;
            for (int i = currentFeeds.Count - 1; i > -1; i--)
            {
                messageFeedWidgets[_count].gameObject.SetActive(true);
                messageFeedWidgets[_count].Display(currentFeeds[i].username, currentFeeds[i].message, getColor(currentFeeds[i].sameTeam, currentFeeds[i].localPlayer));
                _count++;
            }

            if (messageFeedWidgets.Count > _count)
            {
                for (int unActiveWidget = _count; unActiveWidget < messageFeedWidgets.Count; unActiveWidget++)
                {
                    messageFeedWidgets[unActiveWidget].gameObject.SetActive(false);
                }
            }
            noMessagesGo.SetActive(false);
        }
        else
        {
            for (int i = 0; i < messageFeedWidgets.Count; i++)
            {
                messageFeedWidgets[i].gameObject.SetActive(false);
            }
            noMessagesGo.SetActive(true);
        }
    }

    /// <summary>
    /// Passes the killer value on to the killed page.
    /// </summary>
    void OnPlayerDead(int killer)
    {
        InGamePageManager _inGameManager = PageManager.GetInstance() as InGamePageManager;
        _inGameManager.OpenPage(InGamePageManager.Pages.KilledPage, killer);
    }

    public void SendChat()
    {
        // Empty input is dropped. The flag passed to sendChat is true on the global tab.
        if (string.IsNullOrEmpty(inputField.text) || inputField.text == string.Empty)
            return;

        NetworkSingleton<MatchNetworkManager>.GetInstance().sendChat(inputField.text, currentTab == 0);
        inputField.text = string.Empty;
        // Redraws from the stored lists; SendChat itself adds nothing to them, so the sent text
        // appears only when a chat event delivers it.
        UpdateChatFeed();
    }

    public void ChangeTab(int index)
    {
        currentTab = index;

        // The selected tab takes sameTeamColor and the other takes tabColor.
        bool _toggle = index == 1 ? true : false;

        tabs[0].arrowIcon.color = !_toggle ? sameTeamColor : tabColor;
        tabs[0].mainIcon.color = !_toggle ? sameTeamColor : tabColor;
        tabs[0].textMesh.color = !_toggle ? sameTeamColor : tabColor;

        tabs[1].arrowIcon.color = _toggle ? sameTeamColor : tabColor;
        tabs[1].mainIcon.color = _toggle ? sameTeamColor : tabColor;
        tabs[1].textMesh.color = _toggle ? sameTeamColor : tabColor;

        UpdateChatFeed();
    }

    /// <summary>
    /// Returns to the in-game main page.
    /// </summary>
    public void ClosePage()
    {
        InGamePageManager _inGameManager = PageManager.GetInstance() as InGamePageManager;
        _inGameManager.OpenPage(InGamePageManager.Pages.MainPage);
    }
}
