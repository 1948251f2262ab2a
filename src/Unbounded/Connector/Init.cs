using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// First login state: holds what the login is to do (device id, guest, username and password,
    /// a remembered login, or a new registration), and on its first frame moves on to TryRegister
    /// or TryLogin. Entering it again restarts the login with the same input.
    /// </summary>
    public class Init : NetworkConnectorInitialization_States
    {
        public static LoginType loginType { get; private set; }
        public static string username { get; private set; }
        public static string password { get; private set; }
        public static string savedID { get; private set; }

        public Init(NetworkConnector _connector) : base(_connector)
        {
        }

        /// <summary>
        /// Log in with this device's id.
        /// </summary>
        public void InputData()
        {
            loginType = LoginType.LoginWithCustomID;
            username = string.Empty;
            password = string.Empty;
        }

        /// <summary>
        /// Play as a guest: logged in with this device's id, reported as LoginType.None.
        /// </summary>
        public void PlayAsGuest()
        {
            loginType = LoginType.None;
            username = string.Empty;
            password = string.Empty;
        }

        /// <summary>
        /// Log in with the id saved when a username login was remembered.
        /// </summary>
        public void InputSavedLogin(string _username, string _savedID)
        {
            loginType = LoginType.LoginWithSavedID;
            username = _username;
            password = string.Empty;
            savedID = _savedID;
        }

        public void InputPlayfabLoginData(string _username, string _password, LoginType _loginType)
        {
            loginType = _loginType;
            username = _username;
            password = _password;
        }

        public override void Enter()
        {
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
            if (loginType == LoginType.RegisterNewPlayer)
            {
                connector.EnterState(ConnectorState.TryRegister);
            }
            else
            {
                connector.EnterState(ConnectorState.TryLogin);
            }
        }
    }
}
