using PlayFab;
using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// The login failed: the connector idles here until the player tries again (Connect, Retry,
    /// Guest), which starts over from Init.
    /// </summary>
    public class ConnectorFail : NetworkConnectorInitialization_States
    {
        public ConnectorFail(NetworkConnector _connector) : base(_connector)
        {
        }

        /// <summary>
        /// How a login state reports a failed PlayFab call: no answer at all (HttpCode 0) is a
        /// lost connection, anything else is shown to the player as the server's message.
        /// </summary>
        public static void OnPlayFabError(NetworkConnector connector, PlayFabError error)
        {
            connector.EnterState(ConnectorState.ConnectorFail);

            if (error.HttpCode == 0)
            {
                connector.LostConnection();
            }
            else
            {
                connector.OnLoginFailEvent(error.ErrorMessage);
            }
        }

        public override void Enter()
        {
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
        }
    }
}
