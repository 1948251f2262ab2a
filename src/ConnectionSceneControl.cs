/*
 * Runs the connection screen: it shows one panel from the panels list at a time, checks the login
 * and registration forms, hands valid requests to RougeGameManager, and reflects NetworkConnector
 * progress, lost connections, version rejection and login failures in the panels and two message
 * boxes. Start must run before any panel switch, because it fills the motion list that
 * ShowMainPanel indexes. Start also subscribes the handlers that OnDestroy removes. The kind of
 * the last login attempt is kept in loginType so the retry button can repeat it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class ConnectionSceneControl : MonoBehaviour
{
    [FoldoutGroup("Login Panel")] public InputField loginUsernameField;
    [FoldoutGroup("Login Panel")] public InputField loginPasswordField;
    /// <summary>
    /// messageBoxPanel and messageText form the progress box driven by connection states;
    /// ShowMainPanel closes it on every panel switch.
    /// </summary>
    [FoldoutGroup("Login Panel")] public GameObject messageBoxPanel;
    [FoldoutGroup("Login Panel")] public TextMeshProUGUI messageText;

    [FoldoutGroup("Register Panel")] public InputField registerUsernameField;
    [FoldoutGroup("Register Panel")] public InputField registerPasswordField;
    [FoldoutGroup("Register Panel")] public InputField registerConfirmPasswordField;

    /// <summary>
    /// The info box carries validation errors and login failure text, apart from the progress box,
    /// so a panel switch leaves it open.
    /// </summary>
    [FoldoutGroup("Info Panel")] public GameObject infoMessageBoxPanel;
    [FoldoutGroup("Info Panel")] public TextMeshProUGUI infoMessage;

    //The index in the panels is linked to the enums in Panels
    public List<GameObject> panels;
    /// <summary>
    /// Filled in InitAwake with one entry per panel in the same order, so allMotions[i] belongs to
    /// panels[i]; an entry is null when that panel has no EMOpenCloseMotion.
    /// </summary>
    private List<EMOpenCloseMotion> allMotions;

    /// <summary>
    /// Which login path ran last: 0 is saved credentials through Connect, 1 is the username form
    /// and 2 is registration; RetryConnection branches on it.
    /// </summary>
    private int loginType = 0;
    /// <summary>
    /// The two lambdas are kept in fields so OnDestroy can remove the same delegate instances that
    /// Start added; a fresh lambda there would not match and would stay subscribed.
    /// </summary>
    private NetworkConnector.void_int_Event onInvalidVersion;
    private NetworkConnector.void_String_Event onLoginFail;

    /// <summary>
    /// Each member's numeric value is the index of its panel in the panels list, so reordering
    /// either the enum or the list shows the wrong panel.
    /// </summary>
    public enum Panels
    {
        defaultPanel,
        LoginPanel,
        RegisterPanel,
        RetryPanel,
        InvalidPanel,
        ClosedBeta
    }

    #region Unity Functions
    public void Awake()
    {
    }

    private void InitAwake()
    {
        allMotions = new List<EMOpenCloseMotion>();
        for (int i = 0; i < panels.Count; i++)
        {
            EMOpenCloseMotion m = panels[i].GetComponent<EMOpenCloseMotion>();
            allMotions.Add(m);
        }
    }

    // Use this for initialization
    public void Start()
    {
        // Must come before ShowMainPanel, which reads allMotions by index.
        InitAwake();
        if (RougeGameManager.GetInstance().lostConnection)
        {
            ShowMainPanel(Panels.RetryPanel);
        }
        else
        {
            ShowMainPanel(Panels.defaultPanel);
        }

        NetworkConnector.GetInstance().onConnectionStateChange += onConnectionStateChange;
        NetworkConnector.GetInstance().OnLostConnection += onLostConnection;
        // The assignment inside += stores the lambda in onInvalidVersion while subscribing it. A
        // code of 0 shows InvalidPanel, -1 shows ClosedBeta, and any other value leaves the screen
        // as it is.
        NetworkConnector.GetInstance().OnInvalidVersion += onInvalidVersion = delegate (int i)
        {
            if (i == 0)
            {
                ShowMainPanel(Panels.InvalidPanel);
            }
            else if (i == -1)
            {
                ShowMainPanel(Panels.ClosedBeta);
            }

        };

        // Both boxes are closed before the failure text is shown, so the progress text disappears
        // and the info box reopens with only the new message.
        NetworkConnector.GetInstance().onLoginFail += onLoginFail = delegate (string message)
        {
            CloseMessageBox();
            CloseInfoMessageBox();
            ShowInfoMessageBox(message);
        };
    }

    private void OnDestroy()
    {
        NetworkConnector.GetInstance().onConnectionStateChange -= onConnectionStateChange;
        NetworkConnector.GetInstance().OnLostConnection -= onLostConnection;
        NetworkConnector.GetInstance().OnInvalidVersion -= onInvalidVersion;
        NetworkConnector.GetInstance().onLoginFail -= onLoginFail;
    }
    #endregion

    /// <summary>
    /// Without a saved "PlayerPrefsUser" key the player must sign in by hand, so the login panel
    /// opens and loginType is left as it was; otherwise the stored account is used through the
    /// no-argument InitializeConnection.
    /// </summary>
    public void Connect()
    {
        if (!PlayerPrefs.HasKey("PlayerPrefsUser"))
        {
            ShowMainPanel(Panels.LoginPanel);
        }
        else
        {
            loginType = 0;
            RougeGameManager.GetInstance().InitializeConnection();
        }
    }

    public void ConnectWithUsername()
    {
        // Set before validation, so a retry after a rejected form reruns this same check.
        loginType = 1;

        bool nameTooShort = loginUsernameField.text.Length < 4;
        bool passTooShort = loginPasswordField.text.Length < 6;

        // The message names only the short fields: a 3-letter name with a 5-letter password gives
        // "Username and password : is too short", while a long name with a 5-letter password gives
        // "password : is too short". The minimums are 4 name characters and 6 password characters.
        if (nameTooShort || passTooShort)
        {
            string message = nameTooShort ? "Username" : string.Empty;
            message += nameTooShort && passTooShort ? " and " : string.Empty;
            message += passTooShort ? "password" : string.Empty;
            message += " : is too short";

            ShowInfoMessageBox(message);
            return;
        }

        RougeGameManager.GetInstance().InitializeConnection(loginUsernameField.text, loginPasswordField.text);
    }

    public void RegisterNewUser()
    {
        loginType = 2;

        bool nameTooShort = registerUsernameField.text.Length < 4;
        bool passTooShort = registerPasswordField.text.Length < 6;

        // Same limits as the login form, joined with " or ": a short name alone gives "Username is
        // too short". Lengths are checked before the confirmation, so a short password that also
        // mismatches reports only its length.
        if (nameTooShort || passTooShort)
        {
            string message = nameTooShort ? "Username" : string.Empty;
            message += nameTooShort && passTooShort ? " or " : string.Empty;
            message += passTooShort ? "password" : string.Empty;
            message += " is too short";
            ShowInfoMessageBox(message);
            return;
        }

        if (registerConfirmPasswordField.text != registerPasswordField.text)
        {
            string message = "Password does not match";
            ShowInfoMessageBox(message);
            return;
        }

        RougeGameManager.GetInstance().InitializeNewConnection(registerUsernameField.text, registerPasswordField.text);
    }

    public void PlayAsGuest()
    {
        RougeGameManager.GetInstance().InitializeGuestConnection();
    }

    /// <summary>
    /// Unlike RetryConnection this ignores loginType: a non-guest always goes through Connect,
    /// which uses the saved account or opens the login panel.
    /// </summary>
    public void Reconnect()
    {
        if (UserManager.isGuestAccount)
        {
            PlayAsGuest();
        }
        else
        {
            Connect();
        }
    }

    public void RetryConnection()
    {
        if (UserManager.isGuestAccount)
        {
            PlayAsGuest();
        }
        else
        {
            // Any value other than 0 or 2 falls through to the username form, which re-reads
            // whatever is still in the login fields.
            if (loginType == 0)
            {
                Connect();
            }
            else if (loginType == 2)
            {
                RegisterNewUser();
            }
            else
            {
                ConnectWithUsername();
            }
        }
    }

    public void OpenAppStore()
    {
        Application.OpenURL("market://details?id=com.example.game");
    }

    private void onLostConnection()
    {
        CloseMessageBox();
        ShowMainPanel(Panels.RetryPanel);
    }

    /// <summary>
    /// Only some states change the progress box; Waiting, TryLogin, TryRegister, LoggingIn and
    /// unlisted states keep the previous text, and ConnectorFail hides the box without a message.
    /// </summary>
    private void onConnectionStateChange(NetworkConnector.ConnectorInitializationState connectorState)
    {
        switch (connectorState)
        {
            case NetworkConnector.ConnectorInitializationState.Init:
                ShowMessageBox("Initializing...");//Initalizing class
                break;
            case NetworkConnector.ConnectorInitializationState.Validate:
                ShowMessageBox("Validating Server...");//Http connecting to check latest build
                break;
            case NetworkConnector.ConnectorInitializationState.Waiting:
                break;
            case NetworkConnector.ConnectorInitializationState.ConnectorFail:
                CloseMessageBox();
                break;
            case NetworkConnector.ConnectorInitializationState.TryLogin:
                break;
            case NetworkConnector.ConnectorInitializationState.TryRegister:
                break;
            case NetworkConnector.ConnectorInitializationState.LoggingIn:
                break;
            case NetworkConnector.ConnectorInitializationState.LoadUserData:
                ShowMessageBox("Getting data...");
                break;
            case NetworkConnector.ConnectorInitializationState.SetupPhoton:
                ShowMessageBox("Connecting to Lobby...");
                break;
            case NetworkConnector.ConnectorInitializationState.LoadFriendList:
                ShowMessageBox("Loading User Profile");//Get Friends
                break;
            case NetworkConnector.ConnectorInitializationState.Connected:
                ShowMessageBox("Connected");
                break;
            default:
                break;
        }
    }

    public void ShowMessageBox(string message)
    {
        // The panel is activated only when it is not already active; the text is replaced on every
        // call, so successive states overwrite each other.
        if (!messageBoxPanel.activeInHierarchy)
        {
            messageBoxPanel.SetActive(true);
        }
        messageText.text = message;
    }

    public void ShowInfoMessageBox(string message)
    {
        if (!infoMessageBoxPanel.activeInHierarchy)
        {
            infoMessageBoxPanel.SetActive(true);
        }
        infoMessage.text = message;
    }

    public void CloseInfoMessageBox()
    {
        // The null check also covers a panel that has already been destroyed, since a destroyed
        // Unity object compares equal to null.
        if (infoMessageBoxPanel != null)
        {
            infoMessageBoxPanel.SetActive(false);
        }
    }

    public void CloseMessageBox()
    {
        if (messageBoxPanel != null)
        {
            messageBoxPanel.SetActive(false);
        }
    }

    #region Button UI

    /// <summary>
    /// UI buttons pass a plain int, which is cast straight to Panels, so the value must be a valid
    /// panel index.
    /// </summary>
    public void ShowPanel(int panel)
    {
        ShowMainPanel((Panels)panel);
    }

    /// <summary>
    /// Activates only the list entry whose index equals the enum value, turns every other entry
    /// off, then plays that panel's open motion if it has one. A value at or beyond panels.Count
    /// matches nothing in the loop and then throws on the allMotions index.
    /// </summary>
    private void ShowMainPanel(Panels panel)
    {
        CloseMessageBox();
        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].SetActive(i == (int)panel);
        }

        if (allMotions[(int)panel] != null)
        {
            allMotions[(int)panel].Open();
        }
    }

    #region Social
    /// <summary>
    /// The social buttons only forward to the static RougeGameManager openers.
    /// </summary>
    public void OpenTwitter()
    {
        RougeGameManager.OpenTwitter();
    }

    public void OpenFacebook()
    {
        RougeGameManager.OpenFacebook();
    }

    public void OpenYoutube()
    {
        RougeGameManager.OpenYoutube();
    }

    public void OpenInstagram()
    {
        RougeGameManager.OpenInstagram();
    }
    #endregion
    #endregion
}
