/*
 * One title data request fetches both keys. Each key that is absent falls back to a default: a new
 * GameTitleData, or an empty version list when GameVersions or its list is missing. The call to
 * LoadGameTitleData therefore always gets non-null arguments. The connector moves on only when
 * that call returns 1.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// The version check: reads the title data "GameTitleData" and "GameVersions" and hands them
    /// to RougeGameManager.LoadGameTitleData. A listed version goes on to the user's data; anything
    /// else (not listed, or "CLOSED") stops the connector through NetworkConnector.InvalidVersion.
    /// </summary>
    public class Validate : NetworkConnectorInitialization_States
    {
        public Validate(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            var request = new GetTitleDataRequest
            {
                Keys = new List<string> { GameTitleDataType.GameTitleData, GameTitleDataType.GameVersions }
            };

            // Both callbacks first check that the connector is still in Validate, so an answer
            // that arrives after it has moved on changes nothing.
            PlayFabClientAPI.GetTitleData(request, result =>
            {
                if (connector.currentInitializationState != ConnectorState.Validate)
                {
                    return;
                }

                GameTitleData gameTitleData = new GameTitleData();
                // This empty list is what LoadGameTitleData receives when the server lists no
                // versions. The result in that case is decided there.
                List<string> correctGameVersions = new List<string>();

                if (result.Data != null && result.Data.ContainsKey(GameTitleDataType.GameTitleData))
                {
                    gameTitleData = JsonUtility.FromJson<GameTitleData>(result.Data[GameTitleDataType.GameTitleData]);
                }

                if (result.Data != null && result.Data.ContainsKey(GameTitleDataType.GameVersions))
                {
                    GameVersions gameVersions = JsonUtility.FromJson<GameVersions>(result.Data[GameTitleDataType.GameVersions]);
                    if (gameVersions.correctGameVersions != null)
                    {
                        correctGameVersions = gameVersions.correctGameVersions;
                    }
                }

                int version = Singleton<RougeGameManager>.GetInstance().LoadGameTitleData(gameTitleData, correctGameVersions);
                // Any result other than 1 is passed unchanged to InvalidVersion, which gets the
                // value to act on.
                if (version == 1)
                {
                    connector.EnterState(ConnectorState.LoadUserData);
                }
                else
                {
                    connector.InvalidVersion(version);
                }
            }, error =>
            {
                // A request error is reported only while Validate is still the current state.
                if (connector.currentInitializationState == ConnectorState.Validate)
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
