using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// The login path is chosen (device id, guest, or username and password): on its first frame
    /// the connector goes on to LoggingIn, which sends the login.
    /// </summary>
    public class TryLogin : NetworkConnectorInitialization_States
    {
        public TryLogin(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
            connector.EnterState(ConnectorState.LoggingIn);
        }
    }
}
