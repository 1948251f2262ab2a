/*
 * One step of the connector's login. Enter asks PlayFab for a Photon token for this app's id, and
 * the reply picks the next state: SetupPhoton on success, ConnectorFail on error. Both callbacks
 * first check that the connector is still in this state, so a reply that arrives after the login
 * has moved on or restarted is ignored.
 */
using PlayFab;
using PlayFab.ClientModels;
using ConnectorState = NetworkConnector.ConnectorInitializationState;

namespace Unbounded.Connector
{
    /// <summary>
    /// Gets a Photon token from PlayFab and sets Photon's custom authentication with it. The Photon
    /// user id is the PlayFab id, which is how friends are matched to Photon's presence.
    /// </summary>
    public class AuthenticatePhoton : NetworkConnectorInitialization_States
    {
        public AuthenticatePhoton(NetworkConnector _connector) : base(_connector)
        {
        }

        public override void Enter()
        {
            var request = new GetPhotonAuthenticationTokenRequest
            {
                PhotonApplicationId = PhotonNetwork.PhotonServerSettings.AppID
            };

            PlayFabClientAPI.GetPhotonAuthenticationToken(request, result =>
            {
                if (connector.currentInitializationState != ConnectorState.AuthenticatePhoton)
                {
                    return;
                }

                AuthenticationValues authValues = new AuthenticationValues
                {
                    AuthType = CustomAuthenticationType.Custom,
                    UserId = NetworkConnector.PlayFabId
                };
                // The PlayFab id and the token go to Photon as the username and token parameters
                // of its custom authentication, set on PhotonNetwork before the next state runs.
                authValues.AddAuthParameter("username", NetworkConnector.PlayFabId);
                authValues.AddAuthParameter("token", result.PhotonCustomAuthenticationToken);
                PhotonNetwork.AuthValues = authValues;

                connector.EnterState(ConnectorState.SetupPhoton);
            }, error =>
            {
                // An error that arrives after leaving this state is dropped instead of pushing the
                // connector back into ConnectorFail.
                if (connector.currentInitializationState == ConnectorState.AuthenticatePhoton)
                {
                    ConnectorFail.OnPlayFabError(connector, error);
                }
            });
        }

        public override void Exit()
        {
        }

        /// <summary>
        /// Nothing runs per frame, because the state only waits for the PlayFab callback.
        /// </summary>
        public override void Update()
        {
        }
    }
}
