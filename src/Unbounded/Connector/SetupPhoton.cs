using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// Connects to Photon through PhotonNetworkManager and waits until it has joined the lobby.
    /// A Photon failure is reported by PhotonNetworkManager as a lost connection.
    /// </summary>
    public class SetupPhoton : NetworkConnectorInitialization_States
    {
        public SetupPhoton(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            NetworkSingleton<PhotonNetworkManager>.GetInstance().ConnectToPhoton();
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
            if (NetworkSingleton<PhotonNetworkManager>.GetInstance().isConnected)
            {
                connector.EnterState(ConnectorState.LoadFriendList);
            }
        }
    }
}
