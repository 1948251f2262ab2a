using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// Asks Photon which friends are online, hands the answer to SocialManager (which also starts
    /// its periodic sync) and then goes on to Connected. Photon may answer at once (no friends), so
    /// the move on happens in Update.
    /// </summary>
    public class FindFriends : NetworkConnectorInitialization_States
    {
        private bool found;

        public FindFriends(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            found = false;

            NetworkSingleton<PhotonNetworkManager>.GetInstance().FindFriends(onlineFriends =>
            {
                Singleton<SocialManager>.GetInstance().UpdateFriendOnlineStatus(onlineFriends);
                Singleton<SocialManager>.GetInstance().SetSynchState(true);
                found = true;
            });
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
            if (found)
            {
                connector.EnterState(ConnectorState.Connected);
            }
        }
    }
}
