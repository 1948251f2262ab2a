using PlayFab;
using PlayFab.ClientModels;
using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// Registers the username and password held by Init as a new PlayFab account (display name =
    /// username), then logs in with them from the start. A taken name or a bad password comes back
    /// as the server's message.
    /// </summary>
    public class TryRegister : NetworkConnectorInitialization_States
    {
        public TryRegister(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            string username = Init.username;
            string password = Init.password;

            var request = new RegisterPlayFabUserRequest
            {
                Username = username,
                Password = password,
                DisplayName = username,
                RequireBothUsernameAndEmail = false
            };

            PlayFabClientAPI.RegisterPlayFabUser(request, result =>
            {
                if (connector.currentInitializationState != ConnectorState.TryRegister)
                {
                    return;
                }

                UserManager.isNewAccount = true;
                connector.ConnectToPlayfab(username, password);
            }, error =>
            {
                if (connector.currentInitializationState == ConnectorState.TryRegister)
                {
                    ConnectorFail.OnPlayFabError(connector, error);
                }
            });
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
        }
    }
}
