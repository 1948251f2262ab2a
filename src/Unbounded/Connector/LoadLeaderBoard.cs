using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;
using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// Loads the XP leaderboard around the player into UserManager. The leaderboard is not needed
    /// to play: when the server refuses it the login goes on with an empty one.
    /// </summary>
    public class LoadLeaderBoard : NetworkConnectorInitialization_States
    {
        public LoadLeaderBoard(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            connector.GetLeaderBoardAroundPlayer(result =>
            {
                if (connector.currentInitializationState != ConnectorState.LoadLeaderBoard)
                {
                    return;
                }

                Singleton<UserManager>.GetInstance().LoadLeaderBoard(result.Leaderboard);
                connector.EnterState(ConnectorState.AuthenticatePhoton);
            }, error =>
            {
                if (connector.currentInitializationState != ConnectorState.LoadLeaderBoard)
                {
                    return;
                }

                Debug.Log("Leaderboard not loaded: " + error.ErrorMessage);
                Singleton<UserManager>.GetInstance().LoadLeaderBoard(new List<PlayerLeaderboardEntry>());
                connector.EnterState(ConnectorState.AuthenticatePhoton);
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
