using UnityEngine;
using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// Loads the friend list into SocialManager. Guests have no friends to load and skip it; a
    /// friend list the server refuses is not needed to play, so the login goes on.
    /// </summary>
    public class LoadFriendList : NetworkConnectorInitialization_States
    {
        private bool skip;

        public LoadFriendList(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            skip = UserManager.isGuestAccount;
            if (skip)
            {
                return;
            }

            Singleton<SocialManager>.GetInstance().SyncFriendList(() =>
            {
                if (connector.currentInitializationState == ConnectorState.LoadFriendList)
                {
                    connector.EnterState(ConnectorState.FindFriends);
                }
            }, () =>
            {
                if (connector.currentInitializationState == ConnectorState.LoadFriendList)
                {
                    Debug.Log("Friend list not loaded");
                    connector.EnterState(ConnectorState.FindFriends);
                }
            });
        }

        public override void Exit()
        {
        }

        public override void Update()
        {
            if (skip)
            {
                connector.EnterState(ConnectorState.FindFriends);
            }
        }
    }
}
