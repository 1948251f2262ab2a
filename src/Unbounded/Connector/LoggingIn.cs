using PlayFab;
using PlayFab.ClientModels;
using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// Sends the login that Init holds (username and password, the remembered login's id, or this
    /// device's id for device login and guests) and waits for it. On success the connector learns
    /// the PlayFab id and the account, a username login is remembered for the next start, and the
    /// version check follows.
    /// </summary>
    public class LoggingIn : NetworkConnectorInitialization_States
    {
        public LoggingIn(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            LoginType loginType = Init.loginType;
            string username = Init.username;
            string password = Init.password;

            var infoRequest = new GetPlayerCombinedInfoRequestParams
            {
                GetUserAccountInfo = true
            };

            System.Action<LoginResult> onLogin = result =>
            {
                if (connector.currentInitializationState != ConnectorState.LoggingIn)
                {
                    return;
                }

                connector.OnInitLogin(result.PlayFabId, loginType);
                connector.OnLoginComplete(result.InfoResultPayload.AccountInfo);

                if (loginType == LoginType.LoginWithPlayFab)
                {
                    Singleton<UserManager>.GetInstance().SaveUserToPlayerPrefs(username);
                }

                connector.EnterState(ConnectorState.Validate);
            };

            System.Action<PlayFabError> onError = error =>
            {
                if (connector.currentInitializationState == ConnectorState.LoggingIn)
                {
                    ConnectorFail.OnPlayFabError(connector, error);
                }
            };

            if (loginType == LoginType.LoginWithPlayFab)
            {
                var request = new LoginWithPlayFabRequest
                {
                    Username = username,
                    Password = password,
                    InfoRequestParameters = infoRequest
                };
                PlayFabClientAPI.LoginWithPlayFab(request, onLogin, onError);
            }
            else
            {
                var request = new LoginWithCustomIDRequest
                {
                    CustomId = loginType == LoginType.LoginWithSavedID ? Init.savedID : PlayFabSettings.DeviceUniqueIdentifier,
                    CreateAccount = loginType != LoginType.LoginWithSavedID,
                    InfoRequestParameters = infoRequest
                };
                PlayFabClientAPI.LoginWithCustomID(request, onLogin, onError);
            }
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
        }
    }
}
